/*
 * Checks LocalHelper's extension rules and its recursive folder walk, which gathers file paths
 * into a dictionary keyed by folder and stops adding once a file limit is reached.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Modules.Components.LocalHelper;
using Xunit;

namespace Client.Tests
{
    public class LocalHelperTests
    {
        [Fact]
        public void FileRulesMatchExtensionsIgnoringCase()
        {
            // Only the extension counts, compared without case and ignoring the folder part; a
            // name with no extension matches no rule.
            Assert.True(LocalHelper.canSplit(@"a\b.DOCX"));
            Assert.True(LocalHelper.canSplit("b.pdf"));
            Assert.False(LocalHelper.canSplit("b.xlsx"));
            Assert.False(LocalHelper.canSplit("noextension"));
            Assert.True(LocalHelper.isWord("b.Doc"));
            Assert.False(LocalHelper.isWord("b.pdf"));
            Assert.True(LocalHelper.isImage("b.JPG"));
            Assert.True(LocalHelper.isImage("b.tiff"));
            Assert.False(LocalHelper.isImage("b.txt"));
            Assert.True(LocalHelper.isPdf("b.PDF"));
            // IsSplitSet holds for images and Word files but not for pptx.
            Assert.True(LocalHelper.IsSplitSet("b.png"));
            Assert.True(LocalHelper.IsSplitSet("b.docx"));
            Assert.False(LocalHelper.IsSplitSet("b.pptx"));
        }

        [Fact]
        public void FolderWalkGroupsFilesByFolderAndSkipsEmptyAndMissingFolders()
        {
            var dir = TestSetup.NewDir();
            var a = TestSetup.NewFile(dir, "a.txt");
            var b = TestSetup.NewFile(Path.Combine(dir, "sub"), "b.pdf");
            Directory.CreateDirectory(Path.Combine(dir, "empty"));
            var dics = new Dictionary<string, List<string>>();

            // The walk adds into the dictionary passed in. A folder with no files gets no entry,
            // and a missing folder adds nothing and raises nothing.
            LocalHelper.GetDirectoriesAndFiles(dir, ref dics);
            LocalHelper.GetDirectoriesAndFiles(Path.Combine(dir, "missing"), ref dics);

            Assert.Equal(2, dics.Count);
            Assert.Equal(new[] { a }, dics[dir]);
            Assert.Equal(new[] { b }, dics[Path.Combine(dir, "sub")]);
        }

        [Fact]
        public void FolderWalkStopsAtTheLimitInsideOneFolder()
        {
            var dir = TestSetup.NewDir();
            for (int i = 0; i < 10; i++)
            {
                TestSetup.NewFile(dir, i + ".txt");
            }
            // 97 paths are already in the dictionary, so a limit of 100 leaves room for 3 of the
            // 10 files: the limit counts every path in the dictionary, not only this folder's.
            var dics = new Dictionary<string, List<string>> { { "earlier", Enumerable.Range(0, 97).Select(x => x + ".doc").ToList() } };

            LocalHelper.GetDirectoriesAndFiles(dir, ref dics, 100);

            Assert.Equal(3, dics[dir].Count);
        }
    }
}
