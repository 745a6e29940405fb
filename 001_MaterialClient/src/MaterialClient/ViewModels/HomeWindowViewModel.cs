/*
 * Builds the main window's status bar, material list and category bar, handing each of them this
 * instance as its owner. It then loads the categories and the first material list. It also tracks
 * local materials handed off for upload. UploadMaterialById queues the id and records the material
 * as uploading. A background task then reports the material's files to the server and sets the
 * final state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using MaterialClient.Common;
using MaterialClient.IO;
using MaterialClient.Models;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 主窗口：分类栏、素材列表与状态栏
    /// </summary>
    public class HomeWindowViewModel : PropertyChangedBase
    {
        public HomeWindowViewModel()
        {
            StatusBarVM = new StatusBarViewModel(this);
            MaterialSelectorVM = new MaterialSelectorViewModel(this);
            CategoryManagerVM = new MaterialCategoryManagerViewModel(this);
            CategoryManagerVM.Init();
            // Runs while both of the selector's category ids still hold their default Guid.Empty
            // value, so the first list is not filtered by category.
            MaterialSelectorVM.RefreshMaterial();
        }

        /// <summary>
        /// 状态栏（下载列表）
        /// </summary>
        public StatusBarViewModel StatusBarVM { get; private set; }

        /// <summary>
        /// 素材列表
        /// </summary>
        public MaterialSelectorViewModel MaterialSelectorVM { get; private set; }

        /// <summary>
        /// 分类栏
        /// </summary>
        public MaterialCategoryManagerViewModel CategoryManagerVM { get; private set; }

        private string promtInfo;
        /// <summary>
        /// 提示信息（渲染上传的进度）
        /// </summary>
        public string PromtInfo
        {
            get { return promtInfo; }
            set { promtInfo = value; NotifyOfPropertyChange(() => PromtInfo); }
        }

        /// <summary>
        /// 交给上传的本地素材及其在服务端的状态
        /// </summary>
        public List<LocalMaterial> LocalMaterialList { get; private set; } = new List<LocalMaterial>();

        /// <summary>
        /// 上传本地素材（3ds Max 渲染完成后）：在后台把它的文件报给服务端，其间处于上传状态
        /// </summary>
        public void UploadMaterialById(Guid materialId)
        {
            // The id enters the shared SystemConfig queue on the calling thread, before the
            // background task starts.
            SystemConfig.MaterialIdInUploadQueue.Enqueue(materialId);
            LocalMaterial local = new LocalMaterial { MaterialId = materialId, ServerState = MaterialState.Upload };
            // The entry is added on the calling thread. Only its ServerState is changed later,
            // from the task.
            LocalMaterialList.Add(local);
            // Nothing awaits this task, so the method returns while the upload is still running.
            Task.Run(() =>
            {
                List<MaterialFile> files = new List<MaterialFile>();
                MaterialIO.LoadMaterialFile(materialId, ref files);
                // Only the MaterialFileId of each stored file is sent; if no files load, an empty
                // id list goes out. The state ends as Uploaded when IsSuccess is true, and falls
                // back to Local otherwise.
                local.ServerState = MaterialIO.UploadMaterialSuccess(materialId, files.ConvertAll(file => file.MaterialFileId)).IsSuccess() ? MaterialState.Uploaded : MaterialState.Local;
            });
        }
    }
}
