// A stand-in for System.Design's FileNameEditor, whose Mono build leaves EditValue unimplemented:
// the grid's "..." button shows an open-file dialog that InitializeDialog sets up.
using System.ComponentModel;
using System.Drawing.Design;

namespace System.Windows.Forms.Design
{
    public class FileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                InitializeDialog(dialog);
                dialog.FileName = value as string;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : value;
            }
        }

        protected virtual void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.Filter = "All Files (*.*)|*.*";
        }
    }
}
