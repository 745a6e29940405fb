/*
 * Pairs a display string with an integer count; both are plain auto-style properties that raise no
 * change notification.
 */
namespace MaterialClient.ViewModels
{
    public class RenderNum
    {
        private string renderNumString;

        public string RenderNumString
        {
            get { return renderNumString; }
            set { renderNumString = value; }
        }

        private int num;

        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        /// <summary>
        /// Keeps both arguments as given, with no validation.
        /// </summary>
        public RenderNum(string renderNumString,  int renderNum)
        {
            this.RenderNumString = renderNumString;
            this.Num = renderNum;
        }
    }
}
