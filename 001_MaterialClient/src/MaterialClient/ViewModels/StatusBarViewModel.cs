/*
 * Fills the download list from local storage and keeps it current. ShowDownload rebuilds the
 * unfinished and finished lists from stored materials, loads a first page of each and opens the
 * window. DeleteDownload removes one material from both lists and reloads each visible list at its
 * current length. Every entry is a MaterialViewModel owned by the main window's selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrineNix.Material.Control.DownLoad.ViewModels;
using BrineNix.Material.Control.DownLoad.Views;
using Caliburn.Micro;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.Net;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 状态栏：下载中与已完成的素材（MaterialViewModel）及其下载列表窗口
    /// </summary>
    public class StatusBarViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Used only to reach MaterialSelectorVM, which becomes the owner of each card built here.
        /// </summary>
        private readonly HomeWindowViewModel homeVM;

        public StatusBarViewModel(HomeWindowViewModel home)
        {
            homeVM = home;
        }

        /// <summary>
        /// 下载列表，每页 20 条
        /// </summary>
        public DownloadProgressViewModel DownloadVM { get; } = new DownloadProgressViewModel();

        /// <summary>
        /// 打开下载列表窗口：未下载完与已下载完的已购素材，两个列表各显示第一页
        /// </summary>
        public void ShowDownload()
        {
            List<Material> unfinished = new List<Material>();
            // The unfinished list comes from LoadDownloadFailMaterial. The finished list is the
            // purchased materials whose DownloadFinish flag is set.
            MaterialIO.LoadDownloadFailMaterial(ref unfinished);
            List<Material> purchased = new List<Material>();
            MaterialIO.LoadAllMaterial(ref purchased, MemberMaterialFrom.Purchased);
            DownloadVM.Downloading.Clear();
            DownloadVM.Downloading.AddRange(unfinished.Select(m => MaterialViewModel.FromModel(m, homeVM.MaterialSelectorVM)));
            DownloadVM.Finished.Clear();
            DownloadVM.Finished.AddRange(purchased.Where(m => m.DownloadFinish).Select(m => MaterialViewModel.FromModel(m, homeVM.MaterialSelectorVM)));
            // The two calls differ only in their second argument, one call per list. The 20
            // matches the page size of the list.
            DownloadVM.LoadListData(20, false, true);
            DownloadVM.LoadListData(20, true, true);
            new DownloadProgressView { DataContext = DownloadVM }.Show();
        }

        /// <summary>
        /// 从下载列表中移除该素材，已显示的条数不变
        /// </summary>
        public void DeleteDownload(Guid materialId)
        {
            // The cast assumes every item is a MaterialViewModel, which holds for the items
            // ShowDownload adds.
            Predicate<object> ofMaterial = item => ((MaterialViewModel)item).MaterialId == materialId;
            DownloadVM.Downloading.RemoveAll(ofMaterial);
            DownloadVM.Finished.RemoveAll(ofMaterial);
            // List1.Count is read before this reload, so the same number of rows is requested
            // again. Example: with 40 of 50 rows shown, removing one still shows 40 of the
            // remaining 49.
            DownloadVM.LoadListData(DownloadVM.List1.Count, false, true);
            DownloadVM.LoadListData(DownloadVM.List2.Count, true, true);
        }
    }
}
