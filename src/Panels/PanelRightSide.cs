/*
 * Fills the right-hand column of the main form with a user panel, a grid, a button area and a
 * centred background image. Size and position follow static values from frmMain. Resizing and
 * refreshing are passed on to the child panels. The background image is resized to fill the space
 * left between the user panel and the button area.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Users;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;

namespace QuabeLor.Sige3.GestorEspacos.Panels {
	using QuabeLor.Sige3.GestorEspacos.Properties;
	class PanelRightSide : POSPanel {
		#region Initialization

		frmMain main;
		PanelUser panelUser;
		PanelGrid panelGrid;
		PanelBotoes panelBotoes;
		POSPanel panelBackImage;

		public PanelRightSide(frmMain main) {
			this.main = main;
			InitPanel();
		}

		internal frmMain GetMain() {
			return main;
		}

		#region Panel & Resize
		void InitPanel() {
			SuspendLayout();
			Width = frmMain.RightSideWidth;
			Height = frmMain.MainHeigth - frmMain.Margin - frmMain.StatusBarHeigth;
			Left = frmMain.MainWidth - this.Width - frmMain.Margin;
			Top = frmMain.Margin;
			main.Controls.Add(this);
			// The background panel is added first and later sent to the back, so the other panels
			// draw over it.
			InitPanelBackImage();
			panelBotoes = new PanelBotoes(this);


			InitPanelUser();


			panelGrid = new PanelGrid(this);
			ResumeLayout();
		}

		private void InitPanelUser() {
			// Any earlier user panel is removed before its replacement is created, so only one
			// stays in Controls.
			if (panelUser != null) this.Controls.Remove(panelUser);
			panelUser = new PanelUser(this);
		}

		internal void ResizePanel() {
			SuspendLayout();
			Width = frmMain.RightSideWidth;
			Height = frmMain.MainHeigth - frmMain.Margin - frmMain.StatusBarHeigth;
			Left = frmMain.MainWidth - this.Width - frmMain.Margin;
			Top = frmMain.Margin;
			panelBotoes.RefreshPanel();
			panelGrid.ResizePanel();
			ResizePanelBackImage();
			ResumeLayout();
		}
		#endregion


		internal void RefreshPanel2() {
			SuspendLayout();
			panelUser.RefreshPanel();
			panelGrid.RefreshPanel();
			// Passing false stops layout from running right away after the child refreshes.
			ResumeLayout(false);
		}
		#endregion

		internal void RunTester() {
			if (panelBotoes != null) panelBotoes.RunTester();
			if (panelGrid != null) panelGrid.RunTester();
		}

		/// <summary>
		/// Both getters return 0 when the child panel has not been created yet.
		/// </summary>
		internal int GetPanelBotsTop() {
			if (panelBotoes == null) return 0;
			return panelBotoes.Top;
		}
		internal int GetPanelUserBottom() {
			if (panelUser == null) return 0;
			return panelUser.Bottom;
		}

		private void InitPanelBackImage() {
			SuspendLayout();
			panelBackImage = new POSPanel();
			panelBackImage.BackgroundImage = Resources.PanelRightBack_gestao_espacos;
			panelBackImage.BackgroundImageLayout = ImageLayout.Center;
			Controls.Add(panelBackImage);
			ResumeLayout();
		}

		private void ResizePanelBackImage() {
			SuspendLayout();
			panelBackImage.Top = 0;
			// The image fills the height not used by the buttons, and also the user panel when it
			// is visible. For example, a height of 700 with buttons of 200 and a user panel of 100
			// gives an image 400 high, starting at the user panel's bottom.
			int h = this.Height - panelBotoes.Height;
			if (panelUser.Visible) {
				panelBackImage.Top = panelUser.Bottom;
				h -= panelUser.Height;
			}
			panelBackImage.Width = this.Width;
			panelBackImage.Height = h;
			panelBackImage.SendToBack();
			ResumeLayout();
		}

		internal void RefreshUser() {
			if (panelUser != null) panelUser.RefreshUser();
		}

		internal void CallHorario() {
			RefreshUser();
			if (this.panelBotoes != null) this.panelBotoes.RefreshPanel();
			if (this.panelGrid != null) this.panelGrid.RefreshPanel();
		}
	}
}
