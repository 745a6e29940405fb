/*
 * Checks that the tool history is saved in a form that does not show its text and loads back
 * unchanged. The test switches the process's current directory to a temporary folder, so the
 * history file starts out missing and is written there; the shared collection keeps other tests
 * from changing the current directory at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace Tests.ToolBoxRepository
{
    /// <summary>The history file lies under the current directory: tests that change it run one at a time.</summary>
    [Collection("CurrentDirectory")]
    public class HistoryTests
    {
        [Fact]
        public async Task SavedHistoryIsEncryptedAndLoadsBack()
        {
            string before = Environment.CurrentDirectory;
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The history path is relative to the current directory, so this points it at the
            // empty folder.
            Environment.CurrentDirectory = folder;
            try
            {
                // No history file exists yet, so loading gives an empty list instead of failing.
                Assert.Empty(await ToolRepository.LoadHistory());

                ToolRepository.SaveHistory(new List<Tool> { new Tool { Name = "Batch Rename", Summary = "Renames many files" } });

                string file = Path.Combine(folder, "AppData", "local", "history.data");
                // Searching the raw file for the name shows that it is not stored as plain text.
                Assert.DoesNotContain("Batch Rename", File.ReadAllText(file));
                Tool loaded = Assert.Single(await ToolRepository.LoadHistory());
                Assert.Equal("Batch Rename", loaded.Name);
                Assert.Equal("Renames many files", loaded.Summary);
            }
            finally
            {
                // The old directory is restored before the delete, so the process is no longer
                // inside the folder being removed.
                Environment.CurrentDirectory = before;
                Directory.Delete(folder, true);
            }
        }
    }
}
