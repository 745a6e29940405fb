using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MaterialClient.DB;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.Net;
using Xunit;

namespace Tests.MaterialStore
{
    /// <summary>The store's path is static, so the store tests run one at a time.</summary>
    [CollectionDefinition("Store", DisableParallelization = true)]
    public class StoreCollection { }

    /// <summary>Each test gets a new store in its own temporary folder.</summary>
    public abstract class StoreTestBase : IDisposable
    {
        protected readonly string Folder = Directory.CreateTempSubdirectory("store").FullName;

        protected StoreTestBase()
        {
            MaterialSqliteDB.dbname = Path.Combine(Folder, "dbMaterialClient");
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        protected static bool CheckSql()
        {
            return MaterialIO.CheckSql(null, null, null, null);
        }

        /// <summary>
        /// A purchased material with one file row, as LoadAllData_New hands
        /// them to SaveData_New.
        /// </summary>
        protected static Material NewMaterial(Guid categoryId, int memberSort, List<MemberMaterial> members, List<MaterialFile> files)
        {
            var material = new Material { MaterialName = "m" + memberSort, CategoryId = categoryId, MemberSort = memberSort, UserId = Guid.NewGuid() };
            members.Add(new MemberMaterial { Id = Guid.NewGuid(), MaterialId = material.MaterialId, MemberMaterialFrom = MemberMaterialFrom.Purchased });
            files.Add(new MaterialFile { MaterialId = material.MaterialId, OriginalPath = material.UserId + ".max" });
            return material;
        }

        protected static List<Material> Load(Guid mainCategoryId, string tag, int startIndex, int num, out int totalCount)
        {
            var list = new List<Material>();
            totalCount = 0;
            Assert.True(MaterialIO.LoadMaterial(MemberMaterialFrom.Purchased, mainCategoryId, Guid.Empty, tag, startIndex, num, ref totalCount, ref list).IsSuccess());
            return list;
        }

        /// <summary>A material synced alone, with its member and file rows.</summary>
        protected static Material SavedMaterial()
        {
            return SavedMaterials(1)[0];
        }

        /// <summary>
        /// Materials synced in one batch, each with its member and file rows: a later batch
        /// removes the materials it does not send.
        /// </summary>
        protected static List<Material> SavedMaterials(int count)
        {
            var members = new List<MemberMaterial>();
            var files = new List<MaterialFile>();
            var materials = Enumerable.Range(1, count).Select(i => NewMaterial(Guid.NewGuid(), i, members, files)).ToList();
            Save(materials, members, files);
            return materials;
        }

        /// <summary>Saves the materials with their member and file rows as one sync batch.</summary>
        protected static void Save(List<Material> materials, List<MemberMaterial> members, List<MaterialFile> files)
        {
            bool categoryUpdate = false, materialUpdate = false;
            Assert.True(MaterialIO.SaveData_New(members, materials, files, new List<TagMaterial>(), new List<TagInfo>(), new List<MaterialCategory>(), ref categoryUpdate, ref materialUpdate));
        }
    }
}
