using System;
using System.IO;
using System.Windows.Forms;

namespace GarlaVio
{
    public partial class UpgradeResultForm : Form
    {
        /// <summary>
        /// The 16-character key that the buttons copy and save. MainForm sets it after a successful upgrade.
        /// </summary>
        public string Key1 { get; set; }

        public UpgradeResultForm()
        {
            InitializeComponent();
        }

        // обработчик нажатия "Скопировать ключ в буфер обмена"
        private void btnCopyKeyToClipBoard_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(Key1);
        }

        // обработчик нажатия "Сохранить ключ в файл"
        private void btnSaveKeyToFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "Текстовые файлы (*.txt)|*.txt";
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(saveFileDialog.FileName, Key1);
                }
            }
        }
    }
}
