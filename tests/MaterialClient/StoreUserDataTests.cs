/*
 * Checks MaterialIO's user data against a fresh store: custom and fixed categories, favourites and
 * recently used, save path settings, groups and group mappings. It also covers deleting a material
 * together with its files on disk. Each test runs CheckSql first and sets up rows through the
 * StoreTestBase helpers. Static state is put back in finally blocks so later tests see it
 * unchanged: the session timer is stopped, Config.IsFixedCategory is reset and the download
 * folders are deleted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MaterialClient.Common;
using MaterialClient.DB;
using MaterialClient.IO;
using MaterialClient.Models;
using Xunit;

namespace Tests.MaterialStore
{
    [Collection("Store")]
    public class StoreUserDataTests : StoreTestBase
    {
        /// <summary>
        /// Custom and fixed categories load apart; with IsFixedCategory a sync keeps only the
        /// fixed ones.
        /// </summary>
        [Fact]
        public void CategoriesCustomAndNot()
        {
            Assert.True(CheckSql());
            // IsCustom marks the custom category; fixedOne keeps the default, not custom.
            var custom = new MaterialCategory { CategoryCnName = "custom", IsCustom = true };
            var fixedOne = new MaterialCategory { CategoryCnName = "fixed" };

            Assert.True(MaterialIO.SaveCategory(new List<MaterialCategory> { custom, fixedOne }));

            var categories = new List<MaterialCategory>();
            // true loads the custom categories only.
            MaterialIO.LoadCategory(true, ref categories);
            Assert.Equal("custom", Assert.Single(categories).CategoryCnName);
            // categories still holds custom from the last load, yet only fixed and the default
            // category come back, so LoadCategory does not append to the list it gets.
            MaterialIO.LoadCategory(false, ref categories);
            Assert.Equal(new[] { "fixed", "默认分类" }, categories.Select(c => c.CategoryCnName).OrderBy(n => n));

            Config.IsFixedCategory = true;
            try
            {
                bool categoryUpdate = false, materialUpdate = false;
                // With IsFixedCategory on, this sync sends both categories; afterwards no custom
                // category remains.
                MaterialIO.SaveData_New(new List<MemberMaterial>(), new List<Material>(), new List<MaterialFile>(), new List<TagMaterial>(), new List<TagInfo>(), new List<MaterialCategory> { custom, fixedOne }, ref categoryUpdate, ref materialUpdate);
            }
            finally
            {
                Config.IsFixedCategory = false;
            }
            MaterialIO.LoadCategory(true, ref categories);
            Assert.Empty(categories);
        }

        /// <summary>
        /// A favourite of the signed-in user is listed until removed; recently used materials are
        /// kept apart from favourites, the ten newest only.
        /// </summary>
        [Fact]
        public void FavouritesAndRecentlyUsed()
        {
            Assert.True(CheckSql());
            var saved = SavedMaterials(2);
            Material favourite = saved[0], used = saved[1];
            // Favourites belong to the signed-in user, so a user is set before
            // SaveMaterialFavoriteHit.
            AppSession.SetCurrentUser(new UserInfo { Name = "user", LoginTime = DateTime.Now.ToString(StringTable.aor(-1786574295), CultureInfo.CurrentCulture) });
            try
            {
                Assert.True(MaterialIO.SaveMaterialFavoriteHit(favourite, 0));
            }
            finally
            {
                AppSession.StopSessionTimer();
            }
            // Twelve uses of the same material; the load below returns 10 entries, so only the ten
            // newest are kept.
            for (int i = 0; i < 12; i++)
                Assert.True(MaterialIO.SaveMaterialRecentlyUsed(used.MaterialId, true));

            int total = 0;
            var list = new List<Material>();
            // Recently used entries come back as MaterialFavoriteHit too, yet only the one
            // favourite is listed and counted here.
            MaterialIO.LoadFavoriteHit(Guid.Empty, Guid.Empty, null, 0, 10, ref total, ref list);
            Assert.Equal(favourite.MaterialId, Assert.Single(list).MaterialId);
            Assert.Equal(1, total);
            List<MaterialFavoriteHit> recent;
            RecentlyUsed.LoadRecentlyUsed(Guid.Empty, out recent, true);
            Assert.Equal(10, recent.Count);
            // After SaveMaterialRecentlyUsed with true, the material loads with IsCustom set.
            Assert.True(Load(Guid.Empty, null, 0, 10, out _).Single(m => m.MaterialId == used.MaterialId).IsCustom);

            Assert.True(MaterialIO.DeleteMaterialFavoriteHit(favourite, 0));
            // A second delete finds nothing and returns false.
            Assert.False(MaterialIO.DeleteMaterialFavoriteHit(favourite, 0));
            list.Clear();
            MaterialIO.LoadFavoriteHit(Guid.Empty, Guid.Empty, null, 0, 10, ref total, ref list);
            Assert.Empty(list);
        }

        /// <summary>Save folders by category and by material; none found reads as false.</summary>
        [Fact]
        public void SavePathsByCategoryAndByMaterial()
        {
            Assert.True(CheckSql());
            Guid user = Guid.NewGuid(), category = Guid.NewGuid(), material = Guid.NewGuid();

            // An empty list saves nothing and returns false.
            Assert.False(MaterialIO.SaveSavePathSetting(new List<SavePathSetting>()));
            Assert.True(MaterialIO.SaveSavePathSetting(new List<SavePathSetting> { new SavePathSetting { UserId = user, CategoryId = category, SavePath = "/category" } }));
            // The single-setting overload stores a folder for one material.
            Assert.True(MaterialIO.SaveSavePathSetting(new SavePathSetting { UserId = user, MaterialId = material, SavePath = "/material" }));

            SavePathSetting found = null;
            Assert.True(MaterialIO.LoadSavePathSetting(ref found, user, category));
            Assert.Equal("/category", found.SavePath);
            Assert.True(MaterialIO.LoadSavePathSettingByMaterialId(ref found, user, material));
            Assert.Equal("/material", found.SavePath);
            var all = new List<SavePathSetting>();
            Assert.True(MaterialIO.LoadSavePathSetting(ref all, user));
            // Both of the user's settings, by category and by material, come back.
            Assert.Equal(2, all.Count);
            // An unknown user gives false and resets found to null rather than leaving the last
            // hit.
            Assert.False(MaterialIO.LoadSavePathSetting(ref found, Guid.NewGuid(), category));
            Assert.Null(found);
            Assert.False(MaterialIO.LoadSavePathSetting(ref all, Guid.NewGuid()));
        }

        /// <summary>
        /// Groups of a joined member load; saving a group again updates it, deleting it drops its
        /// mappings too.
        /// </summary>
        [Fact]
        public void GroupsSaveLoadAndDelete()
        {
            Assert.True(CheckSql());
            var member = Guid.NewGuid();
            // A material with default values only; its member row is joined under member, so the
            // group's MemberId matches.
            var material = new Material();
            var members = new List<MemberMaterial> { new MemberMaterial { Id = Guid.NewGuid(), MaterialId = material.MaterialId, MemberId = member, IsJoined = true } };
            Save(new List<Material> { material }, members, new List<MaterialFile>());
            var group = new MaterialGroupInfo { GroupName = "first", UserId = member, MemberId = member };

            Assert.True(MaterialIO.SaveGroup(group));
            group.GroupName = "renamed";
            // Saving the same GroupId again updates the row, as the single renamed group below
            // shows.
            Assert.True(MaterialIO.SaveGroup(group));
            Assert.True(MaterialIO.SaveGroupMapping(new MaterialGroupMapping { GroupId = group.GroupId, MaterialId = material.MaterialId }));

            var groups = new List<MaterialGroupInfo>();
            Assert.True(MaterialIO.LoadGroup(ref groups).IsSuccess());
            Assert.Equal("renamed", Assert.Single(groups).GroupName);
            // Deleting the group also drops its mapping, as the zero count checks.
            Assert.True(MaterialIO.DeleteGroup(group));
            groups.Clear();
            MaterialIO.LoadGroup(ref groups);
            Assert.Empty(groups);
            Assert.Equal(0, MappingCount());
        }

        /// <summary>
        /// Counts the mapping rows straight from the table on a connection of its own.
        /// </summary>
        private static int MappingCount()
        {
            using (var db = MaterialSqliteDB.getSQLiteConnection())
                return db.Table<MaterialGroupMapping>().Count();
        }

        /// <summary>
        /// Removing a material from a group drops the mapping; from the own materials (no group)
        /// it drops the member row.
        /// </summary>
        [Fact]
        public void GroupMappingsRemoveFromGroupOrFromOwnMaterials()
        {
            Assert.True(CheckSql());
            var material = SavedMaterial();
            // The group is never saved; only its GroupId is used for the mapping.
            var group = new MaterialGroupInfo();
            MaterialIO.SaveGroupMapping(new MaterialGroupMapping { GroupId = group.GroupId, MaterialId = material.MaterialId });
            bool ownerGroup = true;

            // With a real group id only the mapping goes, and ownerGroup comes back false.
            Assert.True(MaterialIO.DeleteGroupMapping(group.GroupId, material.MaterialId, ref ownerGroup));
            Assert.False(ownerGroup);
            Assert.Equal(0, MappingCount());

            // Guid.Empty stands for the own materials: the member row goes, ownerGroup comes back
            // true, and the material no longer loads.
            Assert.True(MaterialIO.DeleteGroupMapping(Guid.Empty, material.MaterialId, ref ownerGroup));
            Assert.True(ownerGroup);
            Assert.Empty(Load(Guid.Empty, null, 0, 10, out _));
        }

        /// <summary>
        /// A material whose download folder holds its files is removed with its last saved file;
        /// one whose folder holds none keeps the saved file; one without a folder or a save path
        /// loses its rows only.
        /// </summary>
        [Fact]
        public void DeleteMaterialWithAndWithoutItsFiles()
        {
            Assert.True(CheckSql());
            var materials = SavedMaterials(3);
            Material withFiles = materials[0], withoutFiles = materials[1], noFolder = materials[2];
            // Each folder is the download path, then Guid.Empty and the material's UserId as sub
            // folders; the test puts the materials' files there.
            var folders = new[] { withFiles, withoutFiles }.Select(m => FileExtention.GetDownloadFilePath() + Guid.Empty + @"\" + m.UserId + @"\").ToList();
            folders.ForEach(f => Directory.CreateDirectory(f));
            try
            {
                // withFiles' folder holds a file named by its MaterialId with .max.
                File.WriteAllText(Path.Combine(folders[0], withFiles.MaterialId + ".max"), "");
                // withoutFiles' folder holds only a file of another name.
                File.WriteAllText(Path.Combine(folders[1], "other.max"), "");
                // The saved files sit in the temp folder and become the two materials' save paths.
                var saved = new[] { withFiles, withoutFiles }.Select(m => Path.Combine(Folder, m.MaterialId + ".saved")).ToList();
                saved.ForEach(s => File.WriteAllText(s, ""));
                MaterialIO.SetMaterialSavePath(withFiles.MaterialId, saved[0]);
                MaterialIO.SetMaterialSavePath(withoutFiles.MaterialId, saved[1]);
                bool deleteFile = false;

                // withFiles has its file in the folder, so deleteFile comes back true and its
                // saved file is removed.
                Assert.True(MaterialIO.DeleteMaterial(withFiles.MaterialId, ref deleteFile));
                Assert.True(deleteFile);
                Assert.False(File.Exists(saved[0]));
                // No matching file in the folder: deleteFile comes back false and the saved file
                // stays.
                Assert.True(MaterialIO.DeleteMaterial(withoutFiles.MaterialId, ref deleteFile));
                Assert.False(deleteFile);
                Assert.True(File.Exists(saved[1]));
                // Neither folder nor save path; only the rows go, and the call still returns true.
                Assert.True(MaterialIO.DeleteMaterial(noFolder.MaterialId, ref deleteFile));
                Assert.False(MaterialIO.DeleteMaterial(Guid.NewGuid(), ref deleteFile));

                // All three materials are gone from the library, and withFiles' file rows with
                // them.
                Assert.Empty(Load(Guid.Empty, null, 0, 10, out _));
                var files = new List<MaterialFile>();
                MaterialIO.LoadMaterialFile(withFiles.MaterialId, ref files);
                Assert.Empty(files);
            }
            finally
            {
                // These folders lie outside the temp folder Dispose deletes, so they are removed
                // here.
                folders.ForEach(f => Directory.Delete(f, true));
            }
        }
    }
}
