using System;
using System.Windows;
using BrineNix.Material.Control;

namespace MaterialClient.Common.Extention
{
    public static class ProcessExceptionHelper
    {
        /// <summary>
        /// A task chain's fault, if it has one: logged and shown to the user.
        /// </summary>
        public static void ShowHandledErrorIfExceptionExist(AggregateException exception)
        {
            if (exception == null)
            {
                return;
            }
            Exception error = exception.GetBaseException();
            Log.Instance("ProcessException").WriteError(error);
            Application.Current.Dispatcher.Invoke(() => BrineNixMessageBox.Show(error.Message, "", PromptBoxButton.OK));
        }
    }
}
