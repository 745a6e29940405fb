using System;
using MaterialClient.IO;
using MaterialClient.Models;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// Joins the client's view models where a view hands over one of them.
    /// </summary>
    public static class ViewModelBinder
    {
        /// <summary>
        /// 将素材放入分组管理中选中的分组（双击分组、拖入分组或确定）
        /// </summary>
        public static void MouseDoubleClickChangeMaterialGroup(MaterialViewModel mvm, MaterialGroupManagerViewModel groupManager)
        {
            if (groupManager.SelectedGroup == null)
            {
                return;
            }
            MaterialIO.SaveGroupMapping(new MaterialGroupMapping
            {
                GroupId = groupManager.SelectedGroup.GroupId,
                MaterialId = mvm.MaterialId,
                CreateBy = AppSession.GetCurrentUser().Id,
                CreateByName = AppSession.GetCurrentUser().Name,
                CreateTime = DateTime.Now
            });
        }
    }
}
