/*
 * Checks MaterialIO's material storage against a fresh SQLite store. It covers sync batches
 * through SaveData_New and SaveData, and paged loads by category, tag and source. It also covers
 * the Tag text, download flags, save paths and member rows. Each test runs CheckSql first, then
 * builds materials with NewMaterial, which adds one member row and one file row per material to
 * the lists passed. The rows are saved as one batch and read back through Load or the MaterialIO
 * loaders. A later batch drops the materials and categories it does not send again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.Net;
using Xunit;

namespace Tests.MaterialStore
{
    [Collection("Store")]
    public class StoreMaterialTests : StoreTestBase
    {
        /// <summary>
        /// A sync batch, then the library's pages: by a main category (its children's materials),
        /// by tag through the synced tag rows, and the second page with the total count.
        /// </summary>
        [Fact]
        public void SyncBatchThenLoadByCategoryTagAndPage()
        {
            Assert.True(CheckSql());
            var main = new MaterialCategory { CategoryCnName = "main" };
            // child's ParentId is main, so loading by main returns the child category's materials.
            var child = new MaterialCategory { CategoryCnName = "child", ParentId = main.CategoryId };
            var other = new MaterialCategory { CategoryCnName = "other" };
            var red = new TagInfo { TagName = "Red" };
            var members = new List<MemberMaterial>();
            var files = new List<MaterialFile>();
            // Five materials, m1 to m5 in child with MemberSort 1 to 5, plus m9 in other with
            // MemberSort 9.
            var materials = Enumerable.Range(1, 5).Select(i => NewMaterial(child.CategoryId, i, members, files)).ToList();
            materials.Add(NewMaterial(other.CategoryId, 9, members, files));
            // The only tag row links Red to m1.
            var tags = new List<TagMaterial> { new TagMaterial { TagId = red.TagID, MaterialId = materials[0].MaterialId } };
            bool categoryUpdate = false, materialUpdate = false;

            Assert.True(MaterialIO.SaveData_New(members, materials, files, tags, new List<TagInfo> { red }, new List<MaterialCategory> { main, child, other }, ref categoryUpdate, ref materialUpdate));

            Assert.True(categoryUpdate && materialUpdate);
            int total;
            // By main, a page of 3 from index 0 gives m5, m4, m3, the higher MemberSort first.
            // total counts all 5 matches, not the page size.
            Assert.Equal(new[] { "m5", "m4", "m3" }, Load(main.CategoryId, null, 0, 3, out total).Select(m => m.MaterialName));
            Assert.Equal(5, total);
            // Start index 3 gives the last two, m2 and m1.
            Assert.Equal(new[] { "m2", "m1" }, Load(main.CategoryId, null, 3, 3, out total).Select(m => m.MaterialName));
            // other has no children; its own material m9 is found by its id.
            Assert.Equal("m9", Assert.Single(Load(other.CategoryId, null, 0, 10, out total)).MaterialName);
            // Guid.Empty drops the category filter; the text "Re" matches Red's tag row and so
            // finds m1 alone.
            Assert.Equal("m1", Assert.Single(Load(Guid.Empty, "Re", 0, 10, out total)).MaterialName);

            var loadedFiles = new List<MaterialFile>();
            Assert.True(MaterialIO.LoadMaterialFile(materials[0].MaterialId, ref loadedFiles));
            Assert.Equal(files[0].MaterialFileId, Assert.Single(loadedFiles).MaterialFileId);
            var all = new List<Material>();
            // Purchased returns all six materials, with no category or page limit.
            MaterialIO.LoadAllMaterial(ref all, MaterialClient.Net.MemberMaterialFrom.Purchased);
            Assert.Equal(6, all.Count);
        }

        /// <summary>
        /// The next sync resolves the stored tags into the material's Tag text and drops the
        /// categories the server no longer sends.
        /// </summary>
        [Fact]
        public void NextSyncWritesTagTextAndDropsMissingCategories()
        {
            Assert.True(CheckSql());
            var kept = new MaterialCategory { CategoryCnName = "kept" };
            var red = new TagInfo { TagName = "Red" };
            var blue = new TagInfo { TagName = "Blue" };
            var members = new List<MemberMaterial>();
            var files = new List<MaterialFile>();
            var material = NewMaterial(kept.CategoryId, 1, members, files);
            bool categoryUpdate = false, materialUpdate = false;
            // The first sync stores both tags and two categories, one of them a blank new
            // MaterialCategory.
            MaterialIO.SaveData_New(members, new List<Material> { material }, files, new List<TagMaterial>(), new List<TagInfo> { red, blue }, new List<MaterialCategory> { kept, new MaterialCategory() }, ref categoryUpdate, ref materialUpdate);

            // Red's id, an unknown id and Blue's id, in that order.
            material.TagList = new List<Guid> { red.TagID, Guid.NewGuid(), blue.TagID };
            // This sync sends no tags, so the names come from the tags stored by the first sync.
            Assert.True(MaterialIO.SaveData_New(members, new List<Material> { material }, files, new List<TagMaterial>(), new List<TagInfo>(), new List<MaterialCategory> { kept }, ref categoryUpdate, ref materialUpdate));

            // Red and Blue resolve to names and the unknown id is skipped; each name follows a
            // comma, giving ",Red,Blue".
            Assert.Equal(",Red,Blue", Assert.Single(Load(Guid.Empty, "Blue", 0, 10, out _)).Tag);
            var categories = new List<MaterialCategory>();
            // The blank category, not sent again, is gone; only kept remains.
            MaterialIO.LoadCategory(false, ref categories);
            Assert.Equal("kept", Assert.Single(categories).CategoryCnName);
        }

        /// <summary>
        /// A sync that no longer sends a material removes it, also when it has no file rows and
        /// was never downloaded.
        /// </summary>
        [Fact]
        public void NextSyncRemovesMaterialsTheServerNoLongerSends()
        {
            Assert.True(CheckSql());
            var members = new List<MemberMaterial>();
            var files = new List<MaterialFile>();
            var kept = NewMaterial(Guid.NewGuid(), 1, members, files);
            // dropped's file row goes to a throwaway list, so it is stored with no file rows.
            var dropped = NewMaterial(Guid.NewGuid(), 2, members, new List<MaterialFile>());
            Save(new List<Material> { kept, dropped }, members, files);

            // members[0] is kept's row, since NewMaterial appends in creation order.
            Save(new List<Material> { kept }, members.GetRange(0, 1), files);

            Assert.Equal(kept.MaterialId, Assert.Single(Load(Guid.Empty, null, 0, 10, out _)).MaterialId);
        }

        /// <summary>Uploaded materials are listed by their own source.</summary>
        [Fact]
        public void LoadMaterialOfTheUploadSource()
        {
            Assert.True(CheckSql());
            var members = new List<MemberMaterial>();
            var files = new List<MaterialFile>();
            var uploaded = NewMaterial(Guid.NewGuid(), 1, members, files);
            // members[0] is uploaded's row; its source becomes Upload before the batch is saved.
            members[0].MemberMaterialFrom = MemberMaterialFrom.Upload;
            Save(new List<Material> { uploaded, NewMaterial(Guid.NewGuid(), 2, members, files) }, members, files);
            var list = new List<Material>();
            int total = 0;

            // Empty category ids and no tag leave only the source as filter; the other material
            // stays Purchased.
            Assert.True(MaterialIO.LoadMaterial(MemberMaterialFrom.Upload, Guid.Empty, Guid.Empty, null, 0, 10, ref total, ref list).IsSuccess());

            Assert.Equal(uploaded.MaterialId, Assert.Single(list).MaterialId);
        }

        /// <summary>The older sync writes tag names quoted and needs members and materials.</summary>
        [Fact]
        public void SaveDataQuotesTagNamesAndRefusesAnEmptyBatch()
        {
            Assert.True(CheckSql());
            var red = new TagInfo { TagName = "Red" };
            var members = new List<MemberMaterial>();
            var files = new List<MaterialFile>();
            var first = NewMaterial(Guid.NewGuid(), 1, members, files);
            bool update = false;
            // Stores Red first so SaveData can resolve its id; both ref flags share one variable.
            MaterialIO.SaveData_New(members, new List<Material> { first }, files, new List<TagMaterial>(), new List<TagInfo> { red }, new List<MaterialCategory>(), ref update, ref update);
            // Appends to the same lists, so SaveData gets both materials' member and file rows but
            // only material in the material list.
            var material = NewMaterial(Guid.NewGuid(), 2, members, files);
            material.TagList = new List<Guid> { red.TagID };

            Assert.True(MaterialIO.SaveData(members, new List<Material> { material }, files, new List<TagMaterial>()));

            // This path writes the tag name in double quotes, unlike the comma-led text of
            // SaveData_New.
            Assert.Equal("\"Red\"", Load(Guid.Empty, null, 0, 10, out _).Single(m => m.MaterialId == material.MaterialId).Tag);
            // An empty member list gives false even with a material present.
            Assert.False(MaterialIO.SaveData(new List<MemberMaterial>(), new List<Material> { material }, files, null));
            Assert.False(MaterialIO.SaveData_New(null, null, null, null, null, null, ref update, ref update));
        }

        /// <summary>Typed tags become the material's tags, new names get a tag row.</summary>
        [Fact]
        public void SaveMaterialTagThenLoadTheTags()
        {
            Assert.True(CheckSql());
            var material = SavedMaterial();
            TagInfo tag = null;

            // The empty entry between the commas adds no tag.
            Assert.True(MaterialIO.SaveMaterialTag(material, "Red,,Green", ref tag));
            // Green, Blue replaces the tags set before: Red goes, Green stays, Blue is new.
            Assert.True(MaterialIO.SaveMaterialTag(material, "Green,Blue", ref tag));

            // After the second call, tag holds Blue, the name in it with no stored row before.
            Assert.Equal("Blue", tag.TagName);
            var tags = new List<TagInfo>();
            Assert.True(MaterialIO.LoadMaterialTag(material.MaterialId, ref tags));
            Assert.Equal(new[] { "Blue", "Green" }, tags.Select(t => t.TagName).OrderBy(n => n));
            // The Tag text follows the order of the last call; "Gre" finds it through Green.
            Assert.Equal(",Green,Blue", Assert.Single(Load(Guid.Empty, "Gre", 0, 10, out _)).Tag);
        }

        /// <summary>
        /// The download flag lists a material among the failed downloads until it is finished; the
        /// save path is kept with the material.
        /// </summary>
        [Fact]
        public void DownloadFinishedAndSavePathFlags()
        {
            Assert.True(CheckSql());
            var material = SavedMaterial();
            var failed = new List<Material>();

            // A freshly synced material counts as a failed download until it is flagged finished.
            MaterialIO.LoadDownloadFailMaterial(ref failed);
            Assert.Single(failed);
            Assert.True(MaterialIO.SetDownloadFinish(material.MaterialId, true));
            Assert.True(MaterialIO.SetMaterialSavePath(material.MaterialId, "/saved/m1"));
            failed.Clear();
            MaterialIO.LoadDownloadFailMaterial(ref failed);
            Assert.Empty(failed);
            var loaded = Assert.Single(Load(Guid.Empty, null, 0, 10, out _));
            Assert.True(loaded.DownloadFinish);
            Assert.Equal("/saved/m1", loaded.SavePath);
            // An unknown material id gives false for both setters.
            Assert.False(MaterialIO.SetDownloadFinish(Guid.NewGuid(), true));
            Assert.False(MaterialIO.SetMaterialSavePath(Guid.NewGuid(), "x"));
        }

        /// <summary>The member row of a material tells where it came from.</summary>
        [Fact]
        public void LoadMemberMaterial()
        {
            Assert.True(CheckSql());
            var material = SavedMaterial();
            MemberMaterial member = null;

            Assert.True(MaterialIO.LoadMemberMaterial(material.MaterialId, ref member).IsSuccess());

            Assert.Equal(MaterialClient.Net.MemberMaterialFrom.Purchased, member.MemberMaterialFrom);
            // An unknown id still reports success but sets member to null, so callers must check
            // member as well as the result.
            Assert.True(MaterialIO.LoadMemberMaterial(Guid.NewGuid(), ref member).IsSuccess());
            Assert.Null(member);
        }
    }
}
