using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Asks for a screen password; passwords are capitals, so typing is upper-cased.
	/// </summary>
	public class PasswordForm : Form
	{
		protected TextBox passwordBox = new TextBox();

		public PasswordForm()
		{
			Button ok = new Button();
			Button cancel = new Button();

			Text = "Enter Password";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(220, 75);
			passwordBox.SetBounds(10, 10, 200, 20);
			passwordBox.CharacterCasing = CharacterCasing.Upper;
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(50, 42, 75, 23);
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(135, 42, 75, 23);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { passwordBox, ok, cancel });
		}

		/// <summary>
		/// Without a window manager nothing hands the focus back to the game's window once the
		/// dialog has gone, so this asks for it.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			Form owner = Owner;
			if (owner != null)
			{
				owner.BeginInvoke(new MethodInvoker(delegate { owner.Focus(); }));
			}
		}

		public string Password
		{
			get
			{
				return passwordBox.Text;
			}
		}
	}
}
