/*
 * Checks the client's browsing view models against a fresh store for each test. The group tree
 * manager is built from groups saved through MaterialIO for a signed-in user. The downloads view
 * model pages its two lists. Static file helpers map a category to a main file kind and a stored
 * path to a local file name. The group test needs the store made by CheckSql and a current user on
 * AppSession before the manager is built. It stops the session timer in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BrineNix.Material.Control.DownLoad.ViewModels;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.ViewModels;
using MaterialClient.ViewModels.Selector;
using Tests.MaterialStore;
using Xunit;

namespace Tests.MaterialClientBrowsing
{
    /// <summary>
    /// Shares the "Store" collection so it never runs alongside other tests that set the static
    /// store path.
    /// </summary>
    [Collection("Store")]
    public class BrowsingTests : StoreTestBase
    {
        /// <summary>
        /// The group tree under the default group, built from the stored groups of the signed-in
        /// member; a group added, renamed and deleted through the tree is stored and shown so.
        /// </summary>
        [Fact]
        public void GroupTreeLoadAddRenameDelete()
        {
            Assert.True(CheckSql());
            // LoginTime is formatted in the current culture through a StringTable entry, the same
            // way in every test here that signs a user in.
            var user = new UserInfo { Name = "user", LoginTime = DateTime.Now.ToString(StringTable.aor(-1786574295), CultureInfo.CurrentCulture) };
            // Groups load for a joined member, so a member row with IsJoined for the user's Id is
            // saved before any group.
            var joined = new List<MemberMaterial> { new MemberMaterial { Id = Guid.NewGuid(), MaterialId = Guid.NewGuid(), MemberId = user.Id, IsJoined = true } };
            Save(new List<Material>(), joined, new List<MaterialFile>());
            var parent = new MaterialGroupInfo { GroupName = "parent", UserId = user.Id, MemberId = user.Id };
            MaterialIO.SaveGroup(parent);
            // The child is stored under parent through ParentId, giving two levels below the root.
            MaterialIO.SaveGroup(new MaterialGroupInfo { GroupName = "child", ParentId = parent.GroupId, UserId = user.Id, MemberId = user.Id });
            AppSession.SetCurrentUser(user);
            try
            {
                // Built after SetCurrentUser, because it loads the signed-in member's groups when
                // constructed.
                var manager = new MaterialGroupManagerViewModel(null);

                // The single top-level node is the default group, with Guid.Empty as its id;
                // stored groups hang below it.
                var root = Assert.Single(manager.MaterialGroupVMs);
                Assert.Equal(Guid.Empty, root.GroupId);
                var parentVm = (MaterialGroupViewModel)Assert.Single(root.Children);
                Assert.True(parentVm.IsExpanded);
                var childVm = (MaterialGroupViewModel)Assert.Single(parentVm.Children);
                Assert.Equal("child", childVm.GroupName);

                manager.AddGroup(childVm);
                // The child node is read again from the root after AddGroup rather than reused, so
                // the new group is looked for on the node the tree holds now.
                childVm = (MaterialGroupViewModel)((MaterialGroupViewModel)root.Children[0]).Children[0];
                var added = (MaterialGroupViewModel)Assert.Single(childVm.Children);
                added.GroupName = "renamed";
                // UpdateGroup writes the new name; Groups() reads the store back to check the name
                // and that the parent is still the child group.
                manager.UpdateGroup(added);
                Assert.Contains(Groups(), g => g.GroupName == "renamed" && g.ParentId == childVm.GroupId);

                // Deleting the top stored node empties the root's children; the store check covers
                // only parent's row.
                manager.DeleteGroup((MaterialGroupViewModel)root.Children[0]);
                Assert.Empty(root.Children);
                Assert.DoesNotContain(Groups(), g => g.GroupId == parent.GroupId);
            }
            finally
            {
                // Runs even when an assert fails, so the timer does not outlive the test.
                AppSession.StopSessionTimer();
            }
        }

        /// <summary>
        /// Reads every stored group back through LoadGroup's ref list.
        /// </summary>
        private static List<MaterialGroupInfo> Groups()
        {
            var groups = new List<MaterialGroupInfo>();
            MaterialIO.LoadGroup(ref groups);
            return groups;
        }

        /// <summary>
        /// The downloads window pages each list by 20 as its end is reached; reload starts over.
        /// </summary>
        [Fact]
        public void DownloadListsPage()
        {
            // Twenty-five downloading items and one finished item give List1 more than one page of
            // 20 and List2 a single entry.
            var downloads = new DownloadProgressViewModel();
            downloads.Downloading.AddRange(Enumerable.Range(0, 25).Cast<object>());
            downloads.Finished.Add("done");

            // After these two calls with a last argument of true, List1 holds 20 of the 25. The
            // call with false adds the 5 left in order, and true again brings it back to 20.
            downloads.LoadListData(20, false, true);
            downloads.LoadListData(20, true, true);
            Assert.Equal(20, downloads.List1.Count);
            downloads.LoadListData(20, false, false);
            Assert.Equal(Enumerable.Range(0, 25).Cast<object>(), downloads.List1);
            downloads.LoadListData(20, false, true);
            Assert.Equal(20, downloads.List1.Count);
            Assert.Equal("done", Assert.Single(downloads.List2));
        }

        /// <summary>
        /// A material's main files are of its category's kind, found under its save folder by the
        /// first and last parts of the stored path; a path of one part has no local file.
        /// </summary>
        [Fact]
        public void MainFileKindAndLocalName()
        {
            // This category id maps to Video; a new random id maps to Model.
            Assert.Equal(MaterialFileType.Video, MaterialFileViewModel.GetMainFileTypeByCategory(Guid.Parse("65b42235-fb49-45f9-9234-409a475f9685")));
            Assert.Equal(MaterialFileType.Model, MaterialFileViewModel.GetMainFileTypeByCategory(Guid.NewGuid()));
            // The stored path splits on ';' into three parts. The first loses its extension to
            // give the folder lib/x, the last gives the file m.max, and the middle part does not
            // appear in the result.
            Assert.Equal(Path.Combine("lib/x", "m.max"), MaterialFileViewModel.GetMaterialFileFullFIleName("lib/x.rar;inner;m.max"));
            // A path with no ';' has one part and yields null.
            Assert.Null(MaterialFileViewModel.GetMaterialFileFullFIleName("m.max"));
        }
    }
}
