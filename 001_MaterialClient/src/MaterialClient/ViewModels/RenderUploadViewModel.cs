/*
 * Drives the render-and-upload panel. It holds the materials waiting to be uploaded and submits
 * them to the server as a 2D render batch. A background loop then polls the render state of each
 * affected material and hands finished ones to the home window view model for upload. IsEnabled
 * locks list editing while a run is active, and IsActive is its inverse. The state shared across
 * threads is the per-run cancellation token, the SystemConfig render and upload queues, and the
 * home view model's LocalMaterialList and PromtInfo.
 */
using Caliburn.Micro;
using MaterialClient.Common;
using MaterialClient.Common.Api;
using MaterialClient.Common.Extention;
using MaterialClient.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace MaterialClient.ViewModels
{
    public class RenderUploadViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Owner view model, used for the status text, the local material list lookup and the
        /// upload call.
        /// </summary>
        private readonly HomeWindowViewModel _homeWindowVM;
        private System.Diagnostics.Process renderProcess;
        /// <summary>
        /// Token of the latest run. Each RenderAndUpload replaces it and CancleRender cancels it.
        /// </summary>
        private CancellationTokenSource renderCancel;
        #region props

        /// <summary>
        /// 需要加载的集合
        /// </summary>
        public ObservableCollection<NeedUploadViewModel> NeedUploadVMList
        {
            get { return _needUploadVMList; }
            set 
            { 
                _needUploadVMList = value;
                this.NotifyOfPropertyChange(() => this.NeedUploadVMList);
            }
        }
        private ObservableCollection<NeedUploadViewModel> _needUploadVMList = new ObservableCollection<NeedUploadViewModel>();

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set 
            { 
                _isEnabled = value;
                this.NotifyOfPropertyChange(() => this.IsEnabled);
                // IsActive is derived from _isEnabled, so raising both notifications here keeps
                // the two bindings in step.
                this.NotifyOfPropertyChange(() => this.IsActive);
            }
        }
        private bool _isEnabled = true;

        /// <summary>
        /// 上载列表是否可撤销
        /// </summary>
        public bool IsActive
        {
            get { return !_isEnabled; }
        }
        #endregion
        #region Ctor

        public RenderUploadViewModel(HomeWindowViewModel home)
        {
            this._homeWindowVM = home;
        }
        #endregion

        #region Command
        /// <summary>
        /// 删除待上载的模型
        /// </summary>
        public void DeleteNeedUpload(object sender,System.Windows.RoutedEventArgs e)
        {
            // The sender must be a NeedUploadViewModel or the cast throws. Removing an entry that
            // is not in the list does nothing.
            NeedUploadViewModel needUploadVM = (NeedUploadViewModel)sender;
            this.NeedUploadVMList.Remove(needUploadVM);
        }

        /// <summary>
        /// 撤销渲染
        /// </summary>
        public void CancleRender()
        {
            // Unlocks editing and clears the status at once, without waiting for the polling loop
            // to see the cancellation.
            this._homeWindowVM.PromtInfo = "";
            this.IsEnabled = true;
            if (renderProcess != null) renderProcess.Kill();
            // Ends the polling of the current run after its pass.
            if (renderCancel != null) renderCancel.Cancel();
        }

        /// <summary>
        /// 渲染并上传
        /// </summary>
        public void RenderAndUpload(object sender)
        {
            // With an empty list nothing is submitted and the button keeps its state.
            if (this.NeedUploadVMList.Count == 0) return;

            // The sender must be a Button. It stays disabled until the completion dispatch below
            // re-enables it, or CancleRender does through the view's binding to IsEnabled.
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            btn.IsEnabled = false;

            this.IsEnabled = false;//不可再修改
            this._homeWindowVM.PromtInfo = "2D模型渲染准备中..." + "(共" + NeedUploadVMList.Count + "个模型，请耐心等待)";

            // Snapshot of ids taken before any async work, so later edits to the list do not
            // change what is submitted.
            List<Guid> materialIdList = NeedUploadVMList.Select(t => t.MaterialId).ToList();
            // The first continuation replaces this with the server's returned list. The polling
            // loop iterates whatever that continuation assigned.
            List<Guid> affectMaterialIdList = new List<Guid>();
            // The local copy is captured by the polling lambda, so a later run that replaces
            // renderCancel does not stop this run's loop; only CancleRender on the field does,
            // while it still points here.
            CancellationTokenSource cancel = renderCancel = new CancellationTokenSource();
            ServiceClient.AddQueue2DRenderTaskByMaxAsync(materialIdList)
                .ContinueWith(t =>
                {
                    // Result rethrows a faulted server call as an AggregateException, which faults
                    // this continuation.
                    AddTaskRetInfo addTaskRetInfo = t.Result;
                    affectMaterialIdList = addTaskRetInfo.RetMaterialIdList;
                })
                .ContinueWith(o =>
                {
                    // A fault of the server call or of the step above ends the run here and
                    // reaches the last continuation.
                    o.Wait();
                    // Runs on a thread-pool thread and reads the list count as it stands at this
                    // moment.
                    this._homeWindowVM.PromtInfo = "2D模型渲染中..." + "(共" + NeedUploadVMList.Count + "个模型，请耐心等待)";

                    //获取2d任务的CategoryId
                    Guid renderCategoryId = Guid.Parse(SystemConfig.RenderCategoryId);

                    //清除当前渲染队列中的。
                    //1 将队列中的取出到一个队列中
                    Queue<Guid> curRenderQueue = new Queue<Guid>();
                    // Drains the shared render queue into a local one. A TryDequeue that returns
                    // false ends the drain early.
                    while (SystemConfig.MaterialIdInRenderQueue.Count != 0)
                    {
                        Guid tmpId;
                        if (SystemConfig.MaterialIdInRenderQueue.TryDequeue(out tmpId))
                        {
                            curRenderQueue.Enqueue(tmpId);
                        }
                        else break;
                    }

                    // Puts back only ids that are neither in the server's affected list nor still
                    // in the pending list. For example, with a queue of A,B,C, an affected list of
                    // {A} and B still pending, only C is re-enqueued.
                    while (curRenderQueue.Count != 0)
                    {
                        Guid tmpId = curRenderQueue.Dequeue();
                        if (affectMaterialIdList.Contains(tmpId)) continue;
                        else
                        {
                            Guid tId = tmpId;
                            if (NeedUploadVMList.Any(x => x.MaterialId == tId)) continue;
                        }

                        SystemConfig.MaterialIdInRenderQueue.Enqueue(tmpId);
                    }


                    // Polling runs on its own task and repeats until a full pass ends with flag
                    // still 0, or until the run is cancelled.
                    Task.Run(() =>
                    {
                        // The Task.Run task is not returned from this continuation, so the last
                        // continuation only sees faults raised before this point. A fault inside
                        // the loop ends this task alone. Passes repeat with no pause between them.
                        while (!cancel.IsCancellationRequested)
                        {
                            // 0 means no material in this pass was found still waiting.
                            int flag = 0;
                            //检查材质是否已经渲染完成
                            foreach (var materialId in affectMaterialIdList)
                            {
                                Guid tMid = materialId;
                                // While a local copy of the material is still in Upload server
                                // state, the pass stops and the loop starts a new pass from the
                                // first material.
                                if (_homeWindowVM.LocalMaterialList.Any(x => x.MaterialId == tMid && x.ServerState == MaterialState.Upload))
                                {
                                    flag = 1;
                                    break;
                                }
                                // Result blocks this pool thread for each material. A faulted call
                                // throws out of the loop and ends polling.
                                var renderInfoData = ServiceClient.GetRenderInfoByMaterialIdAndCategoryIdAsync(materialId, renderCategoryId).Result;
                                // Missing render info keeps the run alive but lets the pass
                                // continue with the remaining materials.
                                if (renderInfoData == null)
                                {
                                    flag = 1;
                                }
                                else if (renderInfoData.State == RenderInfoState.Done)
                                {
                                    MaterialFileData fileData = ServiceClient.GetMainFileBymaterailIdAsync(materialId).Result;
                                    // For example, with affected {A,B} where A is Done and B is
                                    // Wait, A is uploaded and then the pass breaks on B. The next
                                    // pass checks A again, and UploadMaterialFromMax returns early
                                    // if A is already in the upload queue. States other than Done,
                                    // Wait and Process neither upload nor set the flag.
                                    this.UploadMaterialFromMax(materialId);
                                }
                                else if (renderInfoData.State == RenderInfoState.Wait || renderInfoData.State == RenderInfoState.Process)
                                {
                                    flag = 1;
                                    break;
                                }
                            }

                            if (flag == 0)
                            {
                                // Invoke marshals the completion onto the UI thread and blocks
                                // this task until it runs.
                                Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;

                                dispatcher.Invoke(() =>
                                {
                                    this._homeWindowVM.PromtInfo = "2D模型渲染完成！";
                                    this.IsEnabled = true;

                                    // Re-enables the button captured from the click that started
                                    // this run.
                                    btn.IsEnabled = true;
                                });
                                break;
                            }
                        }

                    });

                })
                .ContinueWith(t => ProcessExceptionHelper.ShowHandledErrorIfExceptionExist(t.Exception));
        }

        #endregion
        #region 上传
        /// <summary>
        /// Called from the polling task. It skips ids already in the upload queue, removes the
        /// matching pending entry on the UI thread, and then asks the home view model to upload.
        /// </summary>
        public void UploadMaterialFromMax(Guid materialId)
        {
            //检查是否已经处于上传队列中
            if (SystemConfig.MaterialIdInUploadQueue.Any(t => t == materialId)) return;

            Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;

            // The removal runs on the UI thread because the list is bound to the view. If the
            // entry is gone, for example because the user deleted it, only the removal is skipped
            // and the upload still proceeds.
            dispatcher.Invoke(() =>
            {
                NeedUploadViewModel needUploadVM = NeedUploadVMList.FirstOrDefault(t => t.MaterialId == materialId);
                if (needUploadVM == null) return;

                NeedUploadVMList.Remove(needUploadVM);
            });

            this._homeWindowVM.UploadMaterialById(materialId);
        }
        #endregion

        #region 根据渲染类型执行渲染
        private string GetRenderResultExecName(List<Guid> materialIdList)
        {
            return "";
        }
        #endregion
    }
}
