/*
 * Builds the bottom strip of the main form. It has a sliding title with the current page's name
 * and a row of page buttons that scrolls sideways between previous and next arrows. The Init
 * methods only create and nest the child panels. The Resize methods set their positions, so
 * ResizePanel must run before the strip looks right. Page buttons come from the database list for
 * this computer. Clicks go through a BotTag on each button, which selects a page or scrolls.
 * Scrolling is measured in whole buttons (scrollX0) and animated by a timer.
 */
using System;
using System.Windows.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Sige3.GestorEspacos.tags;
using System.Drawing;
using QuabeLor.Business;
using QuabeLor.Business.SIGE3.POS.Paginas;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;
using QuabeLor.Data.Sige3;
using QuabeLor.Data;

namespace QuabeLor.Sige3.GestorEspacos.Panels {
	using QuabeLor.Sige3.GestorEspacos.Properties;
	class PageSelector : POSPanel {

		/// <summary>
		/// Any x at or above ID_DONT_USE makes NewBot skip placing and counting the button. ID_ADD
		/// places it after the last counted one.
		/// </summary>
		const int ID_DONT_USE = 99;
		const int ID_ADD = -1;
		/// <summary>
		/// The title moves by one fifth of its height per tick, and the button row moves by one
		/// tenth of the visible width.
		/// </summary>
		int nameScrollSteps = 5;
		int scrollSteps = 10;
		int botSize = 75;
		int botMargin = 5;
		frmMain main;
		POSPanel panelName;
		POSPanel panelLabel;
		Timer timerNameScroll;
		string newName;
		bool nameScrollUp;
		Label labelName;
		POSPanel panelPages;
		POSPanel panelPagesScroll;
		MioBotaoPOS botPagePrev;
		MioBotaoPOS botPageNext;
		bool scrollActive;
		int scrollX0;
		Timer timerScroll;
		POSPanel panelbots;
		POSPanel bots;
		GestaoEspacoList pages;
		int botCount;

		public PageSelector(frmMain main) {
			this.main = main;
			// The width is set before InitPanel, because the child panels created there copy it
			// only when resized.
			Width = frmMain.MainWidth - frmMain.RightSideWidth - frmMain.Margin * 2;
			InitPanel();
		}

		internal void RunTester() {
			TestPanelPagesScroll();
			TestBots();
		}

		#region Panel & Resize
		void InitPanel() {
			Height = 135;
			Left = frmMain.Margin;
			Top = frmMain.MainHeigth - frmMain.StatusBarHeigth - frmMain.Margin - Height;
			main.Controls.Add(this);

			//Init Content
			InitPanelName();
			// The name panel is built first, because the page area is later placed below the
			// label's background image.
			InitPanelPages();
		}

		internal void ResizePanel() {
			Width = frmMain.MainWidth - frmMain.RightSideWidth - frmMain.Margin * 3;
			Height = 135;
			Left = frmMain.Margin;
			Top = frmMain.MainHeigth - frmMain.StatusBarHeigth - frmMain.Margin - Height;
			ResizePanelName();
			ResizePanelPages();
		}

		#endregion

		#region panel name
		/// <summary>
		/// The name panel is a full-width strip that holds the fixed-size label panel centred
		/// inside it.
		/// </summary>
		void InitPanelName() {
			panelName = new POSPanel();
			this.Controls.Add(panelName);
			InitPanelLabel();
		}

		void ResizePanelName() {
			panelName.Left = 0;
			panelName.Top = 0;
			panelName.Width = this.Width;
			// This reads panelLabel, whose height was fixed from the background image in
			// InitPanelLabel.
			panelName.Height = panelLabel.Height;
			ResizePanelLabel();
		}

		#region label/scroll
		void InitPanelLabel() {
			panelLabel = new POSPanel();
			// Each read of the resource makes a new bitmap, so it is read once and the panel keeps its size.
			panelLabel.BackgroundImage = Resources.POSPageTitleBG;
			panelLabel.Height = panelLabel.BackgroundImage.Height;
			panelLabel.Width = panelLabel.BackgroundImage.Width;
			panelName.Controls.Add(panelLabel);
			InitLabelName();
		}

		void ResizePanelLabel() {
			panelLabel.Left = (panelName.Width - panelLabel.Width) / 2;
			panelLabel.Top = 0;
			ResizeLabelName();
		}

		void SetName(string nome) {
			newName = nome;
			NameScroll();
		}

		/// <summary>
		/// The timer is created once and reused. Each call restarts the down phase, even if a slide
		/// is already running.
		/// </summary>
		void NameScroll() {
			if (timerNameScroll == null) {
				timerNameScroll = new Timer();
				timerNameScroll.Interval = 10;
				timerNameScroll.Tick += new EventHandler(timerNameScroll_Tick);
			}
			nameScrollUp = false;
			timerNameScroll.Enabled = true;
		}

		/// <summary>
		/// The label slides down out of view, swaps its text, then slides back and snaps to 0. For
		/// example, a height of 50 gives steps of 10. On the sixth tick the top reaches 60, which
		/// is more than 50, so the new name appears and the label climbs back.
		/// </summary>
		void timerNameScroll_Tick(object sender, EventArgs e) {
			if (!nameScrollUp) {
				panelLabel.Top += (panelLabel.Height / nameScrollSteps);
				if (panelLabel.Top > panelLabel.Height) {
					labelName.Text = newName;
					nameScrollUp = true;
				}
			} else {
				panelLabel.Top -= (panelLabel.Height / nameScrollSteps);
				if (!(panelLabel.Top > 0)) {
					panelLabel.Top = 0;
					timerNameScroll.Enabled = false;
				}
			}
		}
		#endregion
		#region Controls
		void InitLabelName() {
			labelName = new Label();
			labelName.Font = new Font("Arial", 15, FontStyle.Bold);
			labelName.ForeColor = Color.White;
			labelName.BackColor = Color.Transparent;
			labelName.AutoSize = false;
			labelName.TextAlign = ContentAlignment.MiddleLeft;
			panelLabel.Controls.Add(labelName);
		}

		void ResizeLabelName() {
			labelName.Left = 60;
			labelName.Top = 10;
			// Keeps a 60-pixel margin on both sides and fills the height below the 10-pixel top
			// offset.
			labelName.Width = panelLabel.Width - labelName.Left*2;
			labelName.Height = panelLabel.Height - labelName.Top;
		}
		#endregion
		#endregion

		#region panel pages/scroll
		void InitPanelPages() {
			panelPages = new POSPanel();
			panelPages.drawBorderLine = true;
			this.Controls.Add(panelPages);
			InitPanelPagesScroll();
		}

		void ResizePanelPages() {
			panelPages.Left = 0;
			panelPages.Top = panelLabel.BackgroundImage.Height;
			panelPages.Width = this.Width;
			panelPages.Height = this.Height - panelPages.Top;
			ResizePanelPagesScroll();
		}

		void InitPanelPagesScroll() {
			scrollX0 = 0;
			panelPagesScroll = new POSPanel();
			panelPagesScroll.Height = 75;
			// The arrow buttons take the default x of ID_DONT_USE, so they are not placed in the
			// row or counted in botCount. Only page buttons define the scroll range.
			botPagePrev = NewBot(panelPagesScroll, Resources.POSScrollLeft75, new BotTag(BotTag.Tipos.Prev));
			botPageNext = NewBot(panelPagesScroll, Resources.POSScrollRight75, new BotTag(BotTag.Tipos.Next));
			panelPages.Controls.Add(panelPagesScroll);
			InitPanelBots();
		}

		void ResizePanelPagesScroll() {
			panelPagesScroll.Left = 10;
			panelPagesScroll.Top = (panelPages.Height - panelPagesScroll.Height) / 2 ;
			panelPagesScroll.Width = panelPages.Width - 20;

			botPagePrev.Location = new Point(0, 0);
			botPageNext.Location = new Point(panelPagesScroll.Width - botPageNext.Width,0);

			// The bot panel is sized first, because that step computes scrollActive, which the
			// arrow visibility below depends on.
			ResizePanelBots();
			botPageNext.Visible = scrollActive;
			botPagePrev.Visible = scrollActive;
		}

		void TestPanelPagesScroll() {
			botPagePrev.Enabled = frmMain.Active;
			botPageNext.Enabled = frmMain.Active;
		}

		#region scroll
		void ScrollLeft() {
			// Scrolling moves by one visible page of buttons and is clamped to the first button.
			scrollX0 -= GetBotsPerPage();
			if (scrollX0 < 0) scrollX0 = 0;
			ScrollRun();
		}

		void ScrollRight() {
			scrollX0 += GetBotsPerPage();
			if (scrollX0 > ScrollX0Max()) scrollX0 = ScrollX0Max();
			ScrollRun();
		}

		/// <summary>
		/// This is the highest first-visible index. For example, with 9 buttons and 5 per page it
		/// is 4, so ScrollRight from 0 stops at 4.
		/// </summary>
		int ScrollX0Max() {
			return (botCount - GetBotsPerPage()) ;
		}

		void ScrollRun() {
			if (timerScroll == null) {
				timerScroll = new Timer();
				timerScroll.Interval = 20;
				timerScroll.Tick += new EventHandler(timerScroll_Tick);
			}
			timerScroll.Enabled = true;
		}

		private void timerScroll_Tick(object sender, EventArgs e) {
			// The target left is the negative offset of the first visible button. For example,
			// scrollX0 = 3 gives -(3 × 80) = -240. With a visible width of 395, the step is 39.
			// The row moves toward the target from either side, is clamped onto it, and the timer
			// stops there.
			int max = -(scrollX0 * (botSize + botMargin));
			int inc = panelbots.Width / scrollSteps;
			if (bots.Left > max) {
				bots.Left -= inc;
				if (bots.Left < max) bots.Left = max;
			} else {
				bots.Left += inc;
				if (bots.Left > max) bots.Left = max;
			}
			timerScroll.Enabled = (bots.Left == max) ? false : true;
		}
		#endregion
		#region bots
		void InitPanelBots() {
			panelbots = new POSPanel();
			panelbots.Top = 0;
			panelbots.Height = botSize;
			panelPagesScroll.Controls.Add(panelbots);
			InitBots();
		}

		void ResizePanelBots() {
			// Two button slots are reserved for the arrows. For example, a scroll width of 700
			// gives (700 − 160) / 80 = 6 buttons, a visible width of 6 × 75 + 5 × 5 = 475, and
			// then the row is centred.
			int nbots = GetBotsPerPage(panelPagesScroll.Width - ((botMargin + botSize) * 2));
			panelbots.Width = nbots * botSize + ((nbots - 1) * botMargin);
			// The bots width is grown by NewBot to the right edge of the last button. Six buttons
			// give 475, and 475 < 470 is false, so there is no scrolling. Seven buttons give 555
			// and turn scrolling on.
			scrollActive = (panelbots.Width < bots.Width - botMargin);//Só se temos mais bots de de suas larguras n -1margins >= panel -2 bots
			if (!scrollActive) panelbots.Width = bots.Width;
			panelbots.Left = (panelPagesScroll.Width - panelbots.Width) / 2;
			ResizeBots();
		}

		void InitBots() {
			bots = new POSPanel();
			// One button is made per page row, in list order. Each tag wraps the row in a Page, so
			// clicks and lookups reach the row's data through tag.Page.
			pages = GestaoEspacoList.SelectByPosto(Sige3AppBase.Database, Sige3AppBase.Info.Computer);
			botCount = 0;
			for (int cnt = 0; cnt < pages.Count; cnt++)
				NewBot(bots, pages[cnt].TextoBotao, pages[cnt].ImagemBmp, new BotTag(new Page(pages[cnt]), new BotTag.EventTester(BotTester)), pages[cnt].Color);

			bots.Height = botSize;
			panelbots.Controls.Add(bots);
		}

		void ResizeBots() {
			bots.Left = 0;
			bots.Top = 0;
		}

		/// <summary>
		/// The running flag is not reset between buttons. After a tester returns false, that button
		/// and every later button are disabled.
		/// </summary>
		void TestBots() {
			bool activo = frmMain.Active;
			for (int cnt = 0; cnt < bots.Controls.Count; cnt++) {
				MioBotaoPOS mioBot = (MioBotaoPOS)bots.Controls[cnt];
				if (activo) {
					if (mioBot.Tag != null) {
						BotTag tag = (BotTag)mioBot.Tag;
						if (tag.OnTest != null) {
							activo = tag.OnTest(tag);
						}
					}
				}
				mioBot.Enabled = activo;
			}
		}
		#endregion

		int GetBotsPerPage() {
			// The margin is added back because n buttons span n × 75 + (n − 1) × 5. For example,
			// (395 + 5) / 80 = 5.
			return GetBotsPerPage(panelbots.Width + botMargin);
		}
		int GetBotsPerPage(int width) {
			return width / (botSize + botMargin);
		}
		#endregion

		#region Bots
		MioBotaoPOS NewBot(POSPanel panel, System.Drawing.Bitmap back, BotTag tag) {
			return NewBot(ID_DONT_USE, panel, "", back, tag, Color.Green);//Sem posição
		}
		MioBotaoPOS NewBot(POSPanel panel, string texto, System.Drawing.Bitmap back, BotTag tag) {
			return NewBot(ID_ADD, panel, texto, back, tag, Color.Green);//Sem posição
		}
		MioBotaoPOS NewBot(POSPanel panel, string texto, System.Drawing.Bitmap back, BotTag tag, Color corfundo) {
			return NewBot(ID_ADD, panel, texto, back, tag, corfundo);//Sem posição
		}
		MioBotaoPOS NewBot(int x, POSPanel panel, string texto, System.Drawing.Bitmap back, BotTag tag) {
			return NewBot(x, panel, texto, back, tag, Color.Green);
		}
		MioBotaoPOS NewBot(int x, POSPanel panel, string texto, System.Drawing.Bitmap back, BotTag tag, Color corfundo) {
			MioBotaoPOS bot = new MioBotaoPOS();
			bot.Size = new Size(botSize, botSize);
			// With no image, the fill colour applies only when the BotaoBackColor parameter is
			// set. Otherwise the button keeps its default look.
			if (back == null) {
				if (MioApplication.SIGE.GestorEspacos.Params.BotaoBackColor) {
					bot.Image = null;
					bot.BackColor = corfundo;
				}
			} else {
				bot.Image = back;
			}
			bot.Text = texto;
			if (x < ID_DONT_USE) {
				// Buttons are laid out left to right in 80-pixel slots. The parent panel widens to
				// the new right edge, which is what the scroll test reads as the row width.
				if (x == ID_ADD) x = botCount;
				bot.Left = x * (botSize + botMargin);
				if (panel.Width < bot.Right) panel.Width = bot.Right;
				botCount++;
			}
			bot.Tag = tag;
			bot.Click += new EventHandler(bot_Click);
			panel.Controls.Add(bot);
			return bot;
		}

		void bot_Click(object sender, EventArgs e) {
			MioBotaoPOS bot = (MioBotaoPOS)sender;
			if (bot.Tag == null) return;
			BotTag tag = (BotTag)bot.Tag;
			switch (tag.Tipo) {
				case BotTag.Tipos.Page:
					SelectPage(tag.Page);
					break;
				case BotTag.Tipos.Prev:
					ScrollLeft();
					break;
				case BotTag.Tipos.Next:
					ScrollRight();
					break;
			}
		}

		bool BotTester(object sender) {
			BotTag tag = (BotTag)sender;
			if (tag.Page == null) return true;
			return true;
		}
		#endregion





		/// <summary>
		/// A null page does nothing. Otherwise the title animation starts and the form is told
		/// which page was chosen.
		/// </summary>
		public void SelectPage(Page page) {
			if (page == null) return;
			SetName(page.Nome);
			frmMain.PageSelected(page);
		}

		internal void SelectFirstPage() {
			SelectPage(GetFirstPage());
		}

		internal void SelectPaginaInicial(Page currentPage, bool defaultIsFirst) {
			SelectFirstPage();
		}

		/// <summary>
		/// Returns null when no buttons exist yet, which SelectPage then ignores.
		/// </summary>
		Page GetFirstPage() {
			if (bots == null) return null;
			if (bots.Controls.Count == 0) return null;
			// Assumes the first control carries a BotTag; only page buttons are added to bots, so
			// this holds.
			BotTag tag = (BotTag)bots.Controls[0].Tag;
			return tag.Page;
		}

		internal void ShowProdutos() {
			for (int nBot = 0; nBot < bots.Controls.Count; nBot++) {
				if (bots.Controls[nBot].GetType() == typeof(MioBotaoPOS)) {
					BotTag tag;
					tag = (BotTag)((MioBotaoPOS)bots.Controls[nBot]).Tag;
					if (tag.Tipo == BotTag.Tipos.Page) {
						bots.Controls[nBot].Visible = true;
					}
				}
			}
		}
		internal void ShowBotoes() {
			for (int nBot = 0; nBot < bots.Controls.Count; nBot++) {
				if (bots.Controls[nBot].GetType() == typeof(MioBotaoPOS)) {
					bots.Controls[nBot].Visible = true;
				}
			}
		}

		/// <summary>
		/// Finds the first page button whose row has the same ID and selects it. If no button
		/// matches, nothing changes.
		/// </summary>
		internal void SelectPage(POSPagina pOSPagina) {
			for (int nBot = 0; nBot < bots.Controls.Count; nBot++) {
				if (bots.Controls[nBot] is MioBotaoPOS) {
					var tagx = ((bots.Controls[nBot] as MioBotaoPOS).Tag as BotTag);
					if (tagx != null) {
						if (tagx.Tipo == BotTag.Tipos.Page) {
							if (tagx.Page != null) {
								if (pOSPagina.ID == tagx.Page.PosPagina.ID) {
									SelectPage(tagx.Page);
									return;
								}

							}
						}
					}
				}
			}
		}


	}
}
