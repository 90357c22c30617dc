/*
 * Drives FilesTranslateViewModel through its commands and properties as its view would: files are
 * dropped in as rows, then checked, filtered, removed, given options and translated, with a
 * translation's expected output named name.CODE.ext in the target folder. Each view model is made
 * through New so that Dispose can unload it. Message registration is reached through static
 * MessageBase calls, so without that a later test's notifications would still reach earlier view
 * models. Rows are told apart by file name, since each test drops its files into one fresh folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Client.Common;
using Client.Common.Base;
using Client.Common.ViewModel;
using Client.EntityModels.Enums;
using Client.Modules.Components.Enums;
using Client.Modules.Components.LocalHelper;
using Client.Modules.Components.Models;
using Client.Modules.Components.ViewModels;
using Core.ClientService.Model;
using Core.Model;
using Xunit;

namespace Client.Tests
{
    public class FilesTranslateViewModelTests : IDisposable
    {
        /// <summary>
        /// One new folder per test, because xUnit makes a new instance of the class for each test;
        /// every dropped file is created in it.
        /// </summary>
        private readonly string dir = TestSetup.NewDir();

        /// <summary>
        /// Every view model a test creates, kept so Dispose can unload each one.
        /// </summary>
        private readonly List<FilesTranslateViewModel> made = new List<FilesTranslateViewModel>();

        /// <summary>
        /// Unregisters the view models' messages, as their view does when it unloads.
        /// </summary>
        public void Dispose()
        {
            made.ForEach(x => x.UnLoadedAction());
        }

        /// <summary>
        /// Tests create view models only through here so that their message registrations are
        /// undone afterwards.
        /// </summary>
        private FilesTranslateViewModel New()
        {
            var vm = new FilesTranslateViewModel();
            made.Add(vm);
            return vm;
        }

        /// <summary>
        /// A view model with the files dropped on it, as the view's Drop handler hands them on.
        /// </summary>
        private FilesTranslateViewModel Dropped(params string[] names)
        {
            var vm = New();
            // NewFile creates each file in dir and returns its full path, and the command takes
            // that list of paths.
            vm.DropEndCommand.Execute(names.Select(x => TestSetup.NewFile(dir, x)).ToList());
            return vm;
        }

        private static void Check(FilesTranslateViewModel vm, params string[] names)
        {
            // Sets IsChecked on each row in TranslateModels, true only for the named files, so any
            // earlier checks are cleared; rows a filter has hidden are not visited.
            vm.TranslateModels.ForEach(x => x.IsChecked = names.Contains(Path.GetFileName(x.SourcePath)));
        }

        private static string[] Names(FilesTranslateViewModel vm)
        {
            // File names of the visible rows, in display order.
            return vm.TranslateModels.Select(x => Path.GetFileName(x.SourcePath)).ToArray();
        }

        [Fact]
        public void DroppedFilesBecomeRowsWithTheDefaultOptions()
        {
            var vm = Dropped("a.pdf", "b.docx", "c.png");

            Assert.Equal(new[] { "a.pdf", "b.docx", "c.png" }, Names(vm));
            // Index is one-based and follows the order of the drop.
            Assert.Equal(new[] { 1, 2, 3 }, vm.TranslateModels.Select(x => x.Index));
            // The type comes from the extension: .pdf gives Pdf, .docx gives WordOrDocx and .png
            // gives ImageShow.
            Assert.Equal(new[] { TransFileType.Pdf, TransFileType.WordOrDocx, TransFileType.ImageShow }, vm.TranslateModels.Select(x => x.StartFileType));
            var row = vm.TranslateModels[0];
            // A new row starts from ZH to EN, with no bilingual layout and normal mode.
            Assert.Equal(("ZH", "EN", "None", "NormalMode"), (row.SourceLang, row.TargetLang, row.DoubleLangType, row.TranslateMode));
            // Once the list holds rows, the open-files option is off and no folder read is in
            // progress.
            Assert.False(vm.IsCanGetFile);
            Assert.False(vm.IsGetFilesBusy);
        }

        [Fact]
        public void OpenFilesIsOnWhileTheListIsEmptyAndRemoveOnAnEmptyListDoesNothing()
        {
            var vm = New();
            // Removing when there are no rows and nothing is checked leaves the list empty and
            // raises nothing.
            vm.RemoveSelectedCommand.Execute(null);
            Assert.Empty(vm.TranslateModels);
            Assert.True(vm.IsCanGetFile);

            vm.DropEndCommand.Execute(new List<string> { TestSetup.NewFile(dir, "a.pdf") });
            // Clearing the list turns the open-files option back on.
            vm.ClearTranslateListCommand.Execute(null);
            Assert.True(vm.IsCanGetFile);

            vm.DropEndCommand.Execute(new List<string> { TestSetup.NewFile(dir, "b.pdf") });
            Assert.False(vm.IsCanGetFile);
            // Deleting the only row by itself has the same effect.
            vm.DeleteCurrentTranslateCommand.Execute(vm.TranslateModels[0]);
            Assert.True(vm.IsCanGetFile);
        }

        [Fact]
        public void SwitchingTheLayoutBackRebuildsTheDroppedFiles()
        {
            var vm = Dropped("a.pdf", "b.docx");
            vm.DeleteCurrentTranslateCommand.Execute(vm.TranslateModels[0]);
            Assert.Equal(new[] { "b.docx" }, Names(vm));

            // Switching back with false rebuilds the rows from every dropped path, so the row
            // deleted above returns.
            vm.ChangedLayoutCommand.Execute(false);

            Assert.Equal(new[] { "a.pdf", "b.docx" }, Names(vm));
        }

        [Fact]
        public void FilterKeepsRowsByTextAndChosenExtensions()
        {
            var vm = Dropped("report.pdf", "report.docx", "notes.pdf", "photo.png");

            // The text match ignores case, so REPORT keeps both report files.
            vm.SearchText = "REPORT";
            vm.FilterFilesCommand.Execute(null);
            Assert.Equal(new[] { "report.pdf", "report.docx" }, Names(vm));

            // Both filters apply together: the text keeps the two report files and the extension
            // keeps only the PDF.
            vm.SelectedFileExtessions = new[] { ".pdf" };
            vm.FilterFilesCommand.Execute(null);
            Assert.Equal(new[] { "report.pdf" }, Names(vm));

            // With no text, only the extensions apply. notes.pdf reappears, so each filter runs
            // over all rows, not over the rows the last filter left.
            vm.SearchText = null;
            vm.SelectedFileExtessions = new[] { ".pdf", ".png" };
            // With this flag set, the rows that pass the filter come back checked.
            vm.IsAllCheckedForCurrentPage = true;
            vm.FilterFilesCommand.Execute(null);
            Assert.Equal(new[] { "report.pdf", "notes.pdf", "photo.png" }, Names(vm));
            Assert.All(vm.TranslateModels, x => Assert.True(x.IsChecked));
        }

        [Fact]
        public void CheckAllChecksEveryRowAndFollowsTheRows()
        {
            var vm = Dropped("a.pdf", "b.docx");

            // Executing with true checks every visible row and sets the flag.
            vm.ChangedCheckedAllCommand.Execute(true);
            Assert.True(vm.ChangedCheckedAllCommand.CanExecute(true));
            Assert.All(vm.TranslateModels, x => Assert.True(x.IsChecked));
            Assert.True(vm.IsAllCheckedForCurrentPage);

            vm.TranslateModels[1].IsChecked = false;
            // Called only for its effect: CanExecute recomputes IsAllCheckedForCurrentPage from
            // the rows, so one unchecked row clears it.
            vm.ChangedCheckedAllCommand.CanExecute(true);
            Assert.False(vm.IsAllCheckedForCurrentPage);
        }

        [Fact]
        public void SummaryRowUnchecksTheRowsOfItsType()
        {
            var vm = Dropped("a.pdf", "b.pdf", "c.docx");
            Check(vm, "a.pdf", "b.pdf", "c.docx");

            // SelectedModels holds one summary row per file type among the checked rows; the Pdf
            // one here covers a.pdf and b.pdf.
            var pdfs = vm.SelectedModels.Single(x => x.StartFileType == TransFileType.Pdf);
            // The summary row's CancelCommand unchecks every row of its type and leaves c.docx
            // checked.
            pdfs.CancelCommand.Execute(pdfs);

            Assert.Equal(new[] { false, false, true }, vm.TranslateModels.Select(x => x.IsChecked));
        }

        [Fact]
        public void RemoveAndDeleteTakeTheCheckedRowsAndRenumber()
        {
            var vm = Dropped("a.pdf", "b.docx", "c.png", "d.txt");

            Check(vm, "b.docx");
            // The checked row leaves both the visible rows and AllModels, and the rows left are
            // renumbered 1 to 3.
            vm.RemoveSelectedCommand.Execute(null);
            Assert.Equal(new[] { "a.pdf", "c.png", "d.txt" }, Names(vm));
            Assert.Equal(new[] { 1, 2, 3 }, vm.TranslateModels.Select(x => x.Index));
            Assert.Equal(3, vm.AllModels.Count);

            Check(vm, "a.pdf", "d.txt");
            // Delete can run once some rows are checked.
            Assert.True(vm.DeleteSelectItemsCommand.CanExecute(null));
            vm.DeleteSelectItemsCommand.Execute(null);
            Assert.Equal(new[] { "c.png" }, Names(vm));
            Assert.Equal(1, vm.TranslateModels[0].Index);
            // The filter rebuilds from AllModels, so c.png standing alone shows the deleted rows
            // are gone from there too.
            vm.FilterFilesCommand.Execute(null);
            Assert.Equal(new[] { "c.png" }, Names(vm));
        }

        [Fact]
        public void EmptyingTheListResetsTheOptions()
        {
            var vm = Dropped("a.pdf", "b.docx");
            // Split on with 3 parts, so that the reset below can be seen.
            vm.SetTranslateOptionsViewModel.IsCheckedSplit = true;
            vm.SetTranslateOptionsViewModel.SplitCountWithShift = 3;

            Check(vm, "a.pdf", "b.docx");
            // Removing every row empties both lists, and the options return to split off with a
            // count of 10.
            vm.RemoveSelectedCommand.Execute(null);

            Assert.Empty(vm.TranslateModels);
            Assert.Empty(vm.AllModels);
            Assert.False(vm.SetTranslateOptionsViewModel.IsCheckedSplit);
            Assert.Equal(10, vm.SetTranslateOptionsViewModel.SplitCountWithShift);
        }

        [Fact]
        public void OptionsReachOnlyTheCheckedRows()
        {
            var vm = Dropped("a.pdf", "b.pdf", "c.docx");
            // b.pdf stays unchecked to show that the options do not reach it.
            Check(vm, "a.pdf", "c.docx");
            var options = vm.SetTranslateOptionsViewModel;
            options.SourceLang = new FlagModel { LangCode = "EN" };
            options.TargetLang = new FlagModel { LangCode = "JA" };
            // AfterPage maps to CrossPageAndDestinationFirst, and the tag Exact to ExactMode.
            options.DoubleLangItem = new DoubleLangVModel { DoubleLangEnum = DoubleLangEnum.AfterPage };
            options.TranslateMode = new MenuInfoVModel { Tag = "Exact" };
            options.IsCheckedSplit = true;
            options.SplitCountWithShift = 4;
            options.IsShowTypes = true;
            // The key 2 of this pair becomes the row's OutputType.
            options.SplitOutput = new KeyValueModel<int, FileTypeV2Model>(2, new FileTypeV2Model { FileType = TgtFileTypeForPdfOrImage.TarExcel });
            // A SourceDir output sends the row to its own file's folder, so OutputPath is ignored
            // in this first run.
            options.OutputDirType = new OutputDirVModel { OutputDirType = OutputDirType.SourceDir };
            options.OutputPath = "elsewhere";

            // OK writes the options onto the checked rows and marks each as IsRecentEdit.
            options.OKCommand.Execute(null);

            var a = vm.TranslateModels[0];
            Assert.True(a.IsRecentEdit);
            Assert.Equal(("EN", "JA", "CrossPageAndDestinationFirst", "ExactMode"), (a.SourceLang, a.TargetLang, a.DoubleLangType, a.TranslateMode));
            Assert.Equal((true, 4, 2), (a.IsPreSplit, a.PreSplitCount, a.OutputType));
            Assert.Equal(dir, a.TranslateDir);
            // b.pdf keeps its defaults: source ZH and no output folder.
            Assert.Equal(("ZH", null), (vm.TranslateModels[1].SourceLang, vm.TranslateModels[1].TranslateDir));

            // Second run with a custom folder and split off. The row takes OutputPath and
            // IsPreSplit false but keeps PreSplitCount 4 rather than 9, so the count is written
            // only while split is on.
            options.OutputDirType = new OutputDirVModel { OutputDirType = OutputDirType.CustomDir };
            options.IsCheckedSplit = false;
            options.SplitCountWithShift = 9;
            options.OKCommand.Execute(null);
            Assert.Equal(("elsewhere", false, 4), (a.TranslateDir, a.IsPreSplit, a.PreSplitCount));
        }

        [Theory]
        [InlineData(new[] { "a.pdf", "b.txt" }, false, false)]
        [InlineData(new[] { "a.pdf", "b.pdf" }, true, true)]
        [InlineData(new[] { "c.png", "d.jpg" }, false, true)]
        [InlineData(new[] { "e.docx" }, true, false)]
        [InlineData(new[] { "e.docx", "a.pdf" }, true, false)]
        [InlineData(new[] { "a.pdf", "c.png" }, false, true)]
        public void OptionsShowSplitAndOutputTypeByTheCheckedFiles(string[] checkedNames, bool showSplit, bool showTypes)
        {
            // The cases show that split is offered only when every checked file is a PDF or Word
            // file, and output types only when every checked file is a PDF or an image; one other
            // file turns either option off.
            var vm = Dropped("a.pdf", "b.pdf", "b.txt", "c.png", "d.jpg", "e.docx");
            Check(vm, checkedNames);

            // With a row checked and none running this is true. It is called for its effect of
            // setting IsShowSplit and IsShowTypes from the checked rows.
            Assert.True(vm.StartTranslatesCommand.CanExecute(null));

            Assert.Equal((showSplit, showTypes), (vm.SetTranslateOptionsViewModel.IsShowSplit, vm.SetTranslateOptionsViewModel.IsShowTypes));
        }

        [Fact]
        public void StartWaitsForACheckedRowAndForTheRunningOne()
        {
            var vm = Dropped("a.pdf", "b.pdf");
            // No row is checked yet, so start is off.
            Assert.False(vm.StartTranslatesCommand.CanExecute(null));

            Check(vm, "a.pdf");
            // While one row is translating, neither starting the checked rows nor clearing the
            // list is allowed.
            vm.TranslateModels[1].Status = TranslateStatus.Translating;
            Assert.False(vm.StartTranslatesCommand.CanExecute(null));
            Assert.False(vm.ClearTranslateListCommand.CanExecute(null));

            // Starting a single row does not look at the other rows' status, but it is refused
            // while IsBusy is set.
            Assert.True(vm.StartCurrentTranslateCommand.CanExecute(vm.TranslateModels[0]));
            vm.IsBusy = true;
            Assert.False(vm.StartCurrentTranslateCommand.CanExecute(vm.TranslateModels[0]));
        }

        private TranslateParam Param(string source)
        {
            // Each call gets a new target folder and EN as its target, so the expected output is
            // the source name with .EN before the extension.
            return new TranslateParam { SrcFullPath = source, TgtDir = TestSetup.NewDir(), TgtLanguageType = LanguageType.EN };
        }

        [Fact]
        public async Task TranslationSucceedsWithTheOutputFileWritten()
        {
            var vm = New();
            string succeeded = null;
            var param = Param(TestSetup.NewFile(dir, "a.txt"));

            // The three callbacks report success, failure and cancel; the ones that must not run
            // throw, which fails the test if they are called.
            var result = await vm.TranslateSingleFromView(param, x => succeeded = x, ex => throw ex, () => throw new Exception("canceled"));

            // Output name traced: a.txt with target EN gives a.EN.txt in TgtDir, and the same path
            // is passed to the success callback.
            Assert.Equal(Path.Combine(param.TgtDir, "a.EN.txt"), result);
            Assert.Equal(result, succeeded);
            // The output's content is checked as well as its name.
            Assert.Equal("a.txt", File.ReadAllText(result));
        }

        [Fact]
        public async Task MissingSourceFailsAndCancelledTokenCancels()
        {
            var vm = New();
            Exception failed = null;
            var canceled = false;

            // A missing source: the failure callback receives a FileNotFoundException, the result
            // is null and cancel is not called.
            var result = await vm.TranslateSingleFromView(Param(Path.Combine(dir, "missing.txt")), x => throw new Exception("succeeded"), ex => failed = ex, () => canceled = true);
            Assert.Null(result);
            Assert.IsType<FileNotFoundException>(failed);
            Assert.False(canceled);

            failed = null;
            // An already-cancelled token: cancel is called instead of the failure callback, and
            // the result is null again.
            result = await vm.TranslateSingleFromView(Param(TestSetup.NewFile(dir, "b.txt")), x => throw new Exception("succeeded"), ex => failed = ex, () => canceled = true, token: new CancellationToken(true));
            Assert.Null(result);
            Assert.True(canceled);
            Assert.Null(failed);
        }

        [Fact]
        public async Task TranslatingARowInPartsReachesSuccessedAndItsRecord()
        {
            var vm = Dropped("a.docx");
            var row = vm.TranslateModels[0];
            row.TranslateDir = TestSetup.NewDir();
            row.IsPreSplit = true;
            // Three parts, each reported through the row's CurrentSplitIndex as it is translated.
            row.PreSplitCount = 3;
            var parts = new List<int>();
            // Collects every positive part index the row reports, in order.
            row.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(TranslateModel.CurrentSplitIndex) && row.CurrentSplitIndex > 0)
                    parts.Add(row.CurrentSplitIndex);
            };

            // The program starts it from StartCurrentTranslateCommand, whose completion step needs
            // WPF's CommandManager; the translation itself is called directly.
            var translate = typeof(FilesTranslateViewModel).GetMethod("TranslateSingle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The row comes first and the other four arguments are null; the returned Task is
            // awaited so that the row's state is final before the checks.
            await (Task)translate.Invoke(vm, new object[] { row, null, null, null, null });

            Assert.Equal(TranslateStatus.Successed, row.Status);
            Assert.Equal(Path.Combine(row.TranslateDir, "a.EN.docx"), row.TargetPath);
            Assert.True(File.Exists(row.TargetPath));
            // Percent ends at 100 once the last of the three parts is done.
            Assert.Equal(100, row.Percent);
            // Parts are reported one at a time, 1 to 3, matching PreSplitCount.
            Assert.Equal(new[] { 1, 2, 3 }, parts);
            // The run adds an entry to the static TransList, read here as its last entry, carrying
            // the final status and the output path.
            var record = Client.Service.WcfService.LocalClientService.TransList.Last();
            Assert.Equal((row.SourcePath, "Successed", row.TargetPath), (record.SourcePath, record.Status, record.TargetPath));
        }

        [Fact]
        public void CancelMessagesReachTheRunningRow()
        {
            var vm = Dropped("a.pdf", "b.pdf");
            var canceled = new List<TranslateModel>();
            var running = vm.TranslateModels[1];
            running.Status = TranslateStatus.Translating;
            // CancelCommand is replaced with one that records the row it is given.
            running.CancelCommand = new RelayCommand<TranslateModel>(x => canceled.Add(x));
            // The row that cancel messages act on.
            vm.TranslateModel = running;

            // While IsBusy is false the message is ignored.
            MessageBase.NotifyObject("CancelTranslate", true);
            Assert.Empty(canceled);
            vm.IsBusy = true;
            // Once busy, both the object form and the string form of CancelTranslate cancel the
            // running row.
            MessageBase.NotifyObject("CancelTranslate", true);
            MessageBase.Notify("CancelTranslate", "");
            // After UnLoadedAction the view model no longer receives the message, so the last one
            // adds nothing and two cancels are counted in all.
            vm.UnLoadedAction();
            MessageBase.Notify("CancelTranslate", "");

            Assert.Equal(new[] { running, running }, canceled);
        }

        [Fact]
        public void ModeAndBilingualNamesConvert()
        {
            var vm = New();

            // Tags map to mode names ignoring case (NORMAL, ocr); an unknown tag such as Fast
            // gives None.
            Assert.Equal(new[] { "ExactMode", "NormalMode", "OCRMode", "None" }, new[] { "Exact", "NORMAL", "ocr", "Fast" }.Select(vm.TranslateModeStringConverter));
            // Mode names map to TranslateMode names ignoring case, so normalmode still gives
            // OptimizeSpeed.
            Assert.Equal(new[] { "OptimizeQuality", "OptimizeSpeed", "Ocr", "None" }, new[] { "ExactMode", "normalmode", "OCRMode", "None" }.Select(vm.TranslateModeStringConverter2));
            // CloseDoubleLang gives None. Here the match is case-sensitive: AfterPage maps, but
            // afterpage falls through to None.
            Assert.Equal(new[] { "None", "CrossParagraphAndSourceFirst", "CrossSentenceAndDestinationFirst", "CrossPageAndDestinationFirst", "None" },
                new[] { "CloseDoubleLang", "BeforeParagraph", "AfterSentence", "AfterPage", "afterpage" }.Select(vm.DoubleLangStringConverter));
        }
    }
}
