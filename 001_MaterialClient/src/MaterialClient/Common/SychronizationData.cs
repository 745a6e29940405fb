/*
 * Builds an empty list, lets MaterialIO.LoadCategory fill it by reference with false as its first
 * argument, and returns it; nothing is cached between calls.
 */
using System.Collections.Generic;
using MaterialClient.IO;
using MaterialClient.Models;

namespace MaterialClient.Common.Providers.Service
{
    /// <summary>
    /// 服务器同步到本地的数据
    /// </summary>
    public static class SychronizationData
    {
        /// <summary>
        /// 服务器分类：同步保存在本地、非自定义的分类
        /// </summary>
        public static List<MaterialCategory> Search_Service_Category()
        {
            List<MaterialCategory> categories = new List<MaterialCategory>();
            MaterialIO.LoadCategory(false, ref categories);
            return categories;
        }
    }
}
