using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace BrineNix.Material.Control.DownLoad.ViewModels
{
    /// <summary>
    /// The downloads window: its owner keeps the running and the finished downloads in
    /// Downloading and Finished; List1 and List2 show them a page at a time.
    /// </summary>
    public class DownloadProgressViewModel : PropertyChangedBase
    {
        public readonly List<object> Downloading = new List<object>();
        public readonly List<object> Finished = new List<object>();

        public BindableCollection<object> List1 { get; } = new BindableCollection<object>();

        public BindableCollection<object> List2 { get; } = new BindableCollection<object>();

        /// <summary>
        /// Shows the next count entries of the finished list (List2) or else of the running one
        /// (List1); reload shows that list again from its first entry.
        /// </summary>
        public void LoadListData(int count, bool finished, bool reload)
        {
            var source = finished ? Finished : Downloading;
            var shown = finished ? List2 : List1;
            if (reload)
            {
                shown.Clear();
            }
            shown.AddRange(source.Skip(shown.Count).Take(count).ToList());
        }

        /// <summary>Clears the finished downloads.</summary>
        public void clear()
        {
            Finished.Clear();
            List2.Clear();
        }
    }
}
