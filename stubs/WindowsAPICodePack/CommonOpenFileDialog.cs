// Stand-in for WindowsAPICodePack's CommonOpenFileDialog: hands on to WPF's OpenFolderDialog,
// or to its OpenFileDialog when it doesn't pick a folder.
using System;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }

        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>
        /// The folder or file picked.
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            CommonItemDialog dialog = IsFolderPicker ? new OpenFolderDialog() : new OpenFileDialog();
            dialog.Title = Title;
            dialog.InitialDirectory = InitialDirectory;
            if (dialog.ShowDialog() != true)
            {
                return CommonFileDialogResult.Cancel;
            }
            FileName = dialog is OpenFolderDialog folderDialog ? folderDialog.FolderName : ((OpenFileDialog)dialog).FileName;
            return CommonFileDialogResult.Ok;
        }

        public void Dispose()
        {
        }
    }
}
