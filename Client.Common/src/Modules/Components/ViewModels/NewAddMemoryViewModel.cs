/*
 * Backs the dialog that adds one memory from a file picked through OpenFileDialogEx and a name
 * that defaults to the file's name. OK saves it through LocalClientService, stamped with the
 * current time, and closes the window passed as the command parameter.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Client.Common.Base;
using Client.Common.ViewModel;
using Client.Controls.Controls;
using Client.Service.LocalService;
using Client.Service.WcfService;

namespace Client.Modules.Components.ViewModels
{
    /// <summary>
    /// The add-memory dialog: a name and a file. OK saves the memory, sets IsClose and closes;
    /// with either one empty it saves nothing.
    /// </summary>
    public class NewAddMemoryViewModel : ViewModelBase
    {
        string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChanged(nameof(Name)); }
        }

        string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; RaisePropertyChanged(nameof(FileName)); }
        }

        bool _IsClose;
        public bool IsClose
        {
            get { return _IsClose; }
            set { _IsClose = value; RaisePropertyChanged(nameof(IsClose)); }
        }

        public ICommand OKCommand { get; set; }

        public ICommand PickFileCommand { get; set; }

        LocalClientService LocalClientService = new LocalClientService();

        public NewAddMemoryViewModel()
        {
            InitCommands();
        }

        public void InitCommands()
        {
            PickFileCommand = new RelayCommand(() =>
            {
                OpenFileDialogEx dialog = new OpenFileDialogEx();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Joins the selected folder with the first chosen file name. Path.Combine
                    // returns the second part alone if it is already rooted.
                    FileName = Path.Combine(dialog.SelectPath, dialog.FileNames.First());
                    // Only a null Name is filled in. A typed name is kept, and so is an empty one,
                    // which OK then rejects.
                    Name = Name ?? Path.GetFileName(FileName);
                }
            });

            OKCommand = new RelayCommand(window =>
            {
                // A memory needs both a name and a file; without them OK saves nothing and the
                // dialog stays open.
                if (string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(FileName))
                {
                    // The name is checked first, so with both empty the prompt asks for the name.
                    MessageBase.Info(string.IsNullOrWhiteSpace(Name) ? "Enter a name." : "Choose a file.");
                    return;
                }
                // Stamped with the current time, so it falls inside the memories list's default
                // range ending today.
                LocalClientService.AddMemory(new MFModel { Name = Name, FileNameComplete = FileName, Time = DateTime.Now });
                // IsClose turns true only after a save, which tells a saved dialog apart from one
                // closed another way. A parameter that is not a Window leaves the dialog open.
                IsClose = true;
                (window as Window)?.Close();
            });
        }
    }
}
