/*
 * Holds one entry of the pending render-and-upload list: the material id, a display name, a
 * creation timestamp and a render type. Each property setter raises a Caliburn.Micro change
 * notification so bound views refresh, and the constructor stamps the timestamp from the local
 * clock when the entry is built.
 */
using Caliburn.Micro;
using System;

namespace MaterialClient.ViewModels
{
    public class NeedUploadViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 需要加载的主键
        /// </summary>
        public Guid MaterialId
        {
            get { return _materialId; }
            set 
            { 
                _materialId = value;
                this.NotifyOfPropertyChange(() => this.MaterialId);
            }
        }
        private Guid _materialId;

        public string Name
        {
            get { return _name; }
            set 
            {
                _name = value;
                this.NotifyOfPropertyChange(() => this.Name);
            }
        }
        private string _name;

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime
        {
            get { return _createTime; }
            set 
            {
                _createTime = value;
                this.NotifyOfPropertyChange(() => this.CreateTime);
            }
        }
        private string _createTime;

        /// <summary>
        /// A plain public field, so it raises no change notification and bindings will not see
        /// later changes to it.
        /// </summary>
        public int RenderType;

        public NeedUploadViewModel(Guid id, string name,int renderType)
        {
            this.MaterialId = id;
            // Writes the backing field directly, so no Name notification is raised during
            // construction.
            this._name = name;
            // Uses minute precision and a 24-hour clock, and has no seconds or time zone.
            this.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            this.RenderType = renderType;
        }
    }
}
