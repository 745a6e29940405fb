/*
 * Calls each ToolRepository method against the local toolbox server that the class fixture starts
 * once over a copy of its JSON data file. Every call takes the server's encrypted URL, and the
 * expected names, counts and orders come from that data. Failures arrive in one of two ways: most
 * calls return status false with a message in info, while an unknown tool id raises a
 * WebException.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace Tests.ToolBoxRepository
{
    /// <summary>Each call of ToolRepository against the toolbox server replacement.</summary>
    public class ToolRepositoryTests : IClassFixture<ToolServerFixture>
    {
        /// <summary>
        /// One fixture instance, and so one server and data file, is shared by every test in this
        /// class.
        /// </summary>
        private readonly ToolServerFixture server;

        public ToolRepositoryTests(ToolServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task AllToolsAndToolListGiveEveryTool()
        {
            // The expected names are compared in order, so both calls must return the tools in the
            // data file's order.
            string[] names = { "Batch Rename", "Image Resize", "Text Merge" };

            ToolKits all = await ToolRepository.GetAllTool("user", server.Url);
            ToolKits list = await ToolRepository.GetTools("user", server.Url);

            Assert.True(all.status);
            Assert.Equal(names, all.Tools.Select(t => t.Name));
            Assert.Equal(names, list.Tools.Select(t => t.Name));
        }

        [Fact]
        public async Task SearchFindsToolsByKeyword()
        {
            // The keyword is upper case yet still finds two tools, so matching ignores case.
            ToolSearch found = await ToolRepository.GetSearchTools("user", "FILES", server.Url);

            Assert.True(found.status);
            Assert.Equal(new[] { "Batch Rename", "Text Merge" }, found.Tools.Select(t => t.Name));
        }

        [Fact]
        public async Task ToolDetailsAreTheToolsById()
        {
            // The id is sent as a string, and the reply is mapped into typed fields: an int ID, a
            // DateTime and a count.
            ToolDetails detail = await ToolRepository.GetToolDetails("2", server.Url);

            Assert.Equal(2, detail.ID);
            Assert.Equal("Image Resize", detail.Name);
            Assert.Equal("Images", detail.Category);
            Assert.Equal(new DateTime(2024, 5, 18, 9, 30, 0), detail.Update_time);
            Assert.Equal(25, detail.Total_using);
        }

        [Fact]
        public async Task ToolNumberAndNewestIdComeFromTheTools()
        {
            ToolNumResult number = await ToolRepository.GetToolNum("user", server.Url);
            UploadCheckResult newest = await ToolRepository.GetNewNum("user", server.Url);

            // Both results carry their value as a string in info, not as a number.
            Assert.Equal("3", number.info);
            Assert.Equal("5", newest.info);
        }

        [Fact]
        public async Task ToolUseIsCounted()
        {
            // The result is returned as the string "10" in info, with status true.
            ToolCodeResult result = await ToolRepository.GetErrorInfo("user", "7", "5", server.Url);

            Assert.True(result.status);
            Assert.Equal("10", result.info);
        }

        [Fact]
        public async Task WorksViewGivesOnePage()
        {
            WorksViewResult works = await ToolRepository.GetWorksView("2", "7", server.Url);

            Assert.True(works.status);
            // Only the two works of the requested page are returned, in this order.
            Assert.Equal(new[] { "Harbour at Dusk", "Paper Cranes" }, works.Data.Select(w => w.Name));
        }

        [Fact]
        public async Task TaskListIsOrderedByReadState()
        {
            TasksResult tasks = await ToolRepository.GetTaskList(server.Url);

            Assert.True(tasks.status);
            // The expected order differs from the task numbers, because the server sorts by read
            // state.
            Assert.Equal(new[] { "task/2", "task/1", "task/3" }, tasks.Data.Select(t => t.Url));
        }

        [Fact]
        public async Task CommentListCountsTheMembersCommentsOfTheDate()
        {
            // The member is given as a Guid and the date as a yyyy-MM-dd string; the count comes
            // back as the string "1".
            CommentsResult comments = await ToolRepository.GetCommentList(server.Url, new Guid("3f2b8c1e-5d4a-4e6f-9a7b-1c2d3e4f5a6b"), "2024-06-01");

            Assert.True(comments.status);
            Assert.Equal("1", comments.info);
        }

        [Fact]
        public async Task RefusalOfTheServerIsHandedOn()
        {
            // An empty token makes the server refuse the request; the refusal text is passed on in
            // info, status is false and Tools stays null.
            ToolKits tools = await ToolRepository.GetAllTool("", server.Url);

            Assert.False(tools.status);
            Assert.Equal("token is empty", tools.info);
            Assert.Null(tools.Tools);
        }

        [Fact]
        public async Task UnknownToolDetailsThrow()
        {
            // Unlike a refusal, an id the server does not know raises a WebException instead of
            // returning status false.
            await Assert.ThrowsAsync<WebException>(() => ToolRepository.GetToolDetails("99", server.Url));
        }

        [Fact]
        public async Task UnreachableServerOrBadJsonGiveStatusFalseWithInfo()
        {
            // Nothing listens on this free port yet, so the first call fails to connect.
            string address = "http://127.0.0.1:" + ToolServerFixture.FreePort() + "/";

            ToolKits unreachable = await ToolRepository.GetAllTool("user", EncryptHelper.Encrypt(address));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            // The same address then starts listening and answers with HTML, to show that a body
            // that is not JSON also gives status false.
            listener.Start();
            Task reply = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] page = Encoding.UTF8.GetBytes("<html>busy</html>");
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            });
            ToolSearch badJson = await ToolRepository.GetSearchTools("user", "files", EncryptHelper.Encrypt(address));
            // Waiting for the reply task makes sure the one request was served before the listener
            // is closed.
            await reply;
            listener.Close();

            // Both failures must give status false and some message in info instead of throwing.
            Assert.False(unreachable.status);
            Assert.False(string.IsNullOrEmpty(unreachable.info));
            Assert.False(badJson.status);
            Assert.False(string.IsNullOrEmpty(badJson.info));
        }
    }
}
