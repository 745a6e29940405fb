/*
 * Edits one save-path setting (general or per category) for the settings window by wrapping a
 * SavePathSetting and exposing its fields as bindable properties. Each setter writes through to
 * the wrapped model and raises a change notification. FromModel and ToModel convert between the
 * model and the view model, and ToModel returns a new object built from the current values.
 */
using MaterialClient.Models;
using System;
using Caliburn.Micro;

namespace MaterialClient.ViewModels
{
    public class ShareSettingViewModel:PropertyChangedBase
    {

        /// <summary>
        /// Holds the values behind Id, UserId, CategoryId, CategoryName and SavePath; it is created
        /// in the constructor and never replaced.
        /// </summary>
        SavePathSetting _setting;

        bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        bool _isSetAll = false;
        /// <summary>
        /// True for the general share that SettingViewModel creates, false for each category share.
        /// </summary>
        public bool IsSetAll
        {
            get { return _isSetAll; }
            set
            {
                _isSetAll = value;
                NotifyOfPropertyChange(() => IsSetAll);
            }
        }

        public string LocalPath = string.Empty;

        /// <summary>
        /// Reference to the owning settings view model, passed in by the constructor.
        /// </summary>
        public SettingViewModel SettingVM;

        public ShareSettingViewModel(SettingViewModel svm, bool isSetAll = false)
        {
            _setting = new SavePathSetting();
            IsSetAll = isSetAll;
            SettingVM = svm;
            // Every new instance gets a fresh Guid; FromModel and LoadAuthority overwrite it with
            // the stored Id.
            Id = System.Guid.NewGuid();
        }
        public Guid Id
        {
            get { return _setting.Id; }
            set
            {
                _setting.Id = value;
                NotifyOfPropertyChange(() => Id);
            }
            
        }
        public Guid UserId
        {
            get { return _setting.UserId; }
            set
            {
                _setting.UserId = value;
                NotifyOfPropertyChange(() => UserId);
            }
        }
        public Guid CategoryId
        {
            get { return _setting.CategoryId; }
            set
            {
                _setting.CategoryId = value;
                NotifyOfPropertyChange(() => CategoryId);
            }
        }
        public string CategoryName
        {
            get { return _setting.CategoryName; }
            set
            {
                _setting.CategoryName = value;
                // IpStr and PathStr are built from CategoryName, so their bindings are refreshed
                // too.
                NotifyOfPropertyChange(() => IpStr);
                NotifyOfPropertyChange(() => PathStr);
                NotifyOfPropertyChange(() => CategoryName);
            }
        }
        public string IpStr
        {
            get { return CategoryName + "共享设置"; }
        }

        public string PathStr
        {
            get { return CategoryName + "(路径)"; }
        }

        public string SavePath
        {
            get { return _setting.SavePath; }
            set
            {
                _setting.SavePath = value;
                NotifyOfPropertyChange(() => SavePath);
            }
        }

        /// <summary>
        /// The initializer runs after the constructor, so the stored Id replaces the fresh Guid.
        /// </summary>
        public static ShareSettingViewModel FromModel(SavePathSetting ss, SettingViewModel svm)
        {
            return new ShareSettingViewModel(svm)
            {
                Id = ss.Id,
                UserId = ss.UserId,
                CategoryId = ss.CategoryId,
                CategoryName = ss.CategoryName,
                SavePath = ss.SavePath,
            };
        }

        /// <summary>
        /// A new model is returned, so later edits to this view model do not change a model already
        /// handed to MaterialIO.
        /// </summary>
        public SavePathSetting ToModel()
        {
            return new SavePathSetting()
            {
                Id = Id,
                UserId = UserId,
                CategoryId = CategoryId,
                CategoryName = CategoryName,
                SavePath = SavePath,
            };
        }
    }
}
