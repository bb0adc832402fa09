/*
 * A single-window debt-splitting tool. People are added to lvNames and bills to lvBills, and after
 * every bill change ReCalculate zeroes the per-person totals and replays each bill through
 * TakeIntoAccount, which reads and writes those totals as text through LVNamesGet and LVNamesSet.
 * The solution command first checks that the results sum to about zero, offering to add a
 * balancing bill under the reserved actor name ClearDebts, and MakeSolution then pairs the largest
 * creditor with the largest debtor to write who pays whom. Edit and delete act on the row index
 * held in SelectedBill, which the click and mouse-up handlers refresh. Projects are saved to and
 * loaded from a line-based text file, and files dropped on the window reach the open handler
 * through dragFile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
namespace ClearDebts
{
	/// <summary>
	/// ClearDebts 的主窗口
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.StatusBar statusBar;
		/// <summary>
		/// People table. Each row holds five cells in a fixed order: name, advanced total (index
		/// 1), received total (index 2), net result (index 3) and payment plan text (index 4). The
		/// calculation methods address cells by these indexes, so reordering the columns would
		/// break them.
		/// </summary>
		private System.Windows.Forms.ListView lvNames;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TabControl tabCtrl;
		/// <summary>
		/// Bill table. Each row holds actor, action type, amount text, a comma-joined list of
		/// related names and a note, in that order. The save and open methods write and read the
		/// bill fields in this same order.
		/// </summary>
		private System.Windows.Forms.ListView lvBills;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.TabPage tabAddPeople;
		private System.Windows.Forms.TabPage tabAddbill;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colIncoming;
		private System.Windows.Forms.ColumnHeader colOutgoing;
		private System.Windows.Forms.ColumnHeader colResult;
		private System.Windows.Forms.ColumnHeader colActor;
		private System.Windows.Forms.ColumnHeader colAction;
		private System.Windows.Forms.ColumnHeader colAmount;
		private System.Windows.Forms.ColumnHeader colPlus;
		private System.Windows.Forms.TextBox txtAddName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnAddName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ColumnHeader colShare;
		private System.Windows.Forms.ComboBox comboAction;
		private System.Windows.Forms.TextBox txtAmount;
		/// <summary>
		/// Related-person checklist, kept in the same order as the names in lvNames. A bill stores
		/// the checked names joined by commas.
		/// </summary>
		private System.Windows.Forms.CheckedListBox checkRef;
		private System.Windows.Forms.Button btnAddBill;
		private System.Windows.Forms.ComboBox comboActor;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnSelectNone;
		private System.Windows.Forms.ColumnHeader colSolution;
		private System.Windows.Forms.TextBox txtPlus;
		private System.Windows.Forms.MenuItem menuItemOperation;
		private System.Windows.Forms.MenuItem menuItemSolution;
		private MenuItem menuItemEdit;
		private MenuItem menuItem1;
		private Button btnDropEdit;
		private MenuItem menuItemDelete;
		private MenuItem menuItemAdd;
		private SaveFileDialog saveFileDlg;
		private OpenFileDialog openFileDlg;
		private MenuItem menuItemHelp;
		private MenuItem menuItemHome;
		private MenuItem menuItemHelpBook;
		private MenuItem menuItem2;
		private MenuItem menuItemAbout;
		private ContextMenu contextMenu;
		private MenuItem menuItemPopEdit;
		private MenuItem menuItemPopDelete;
		private MenuItem menuItemPopNew;
		private ImageList imageList;
		private ToolBarButton toolBarButtonNew;
		private ToolBarButton toolBarButtonAdd;
		private ToolBarButton toolBarButtonEdit;
		private ToolBarButton toolBarButtonDelete;
		private ToolBarButton toolBarButtonExecute;
		private ToolBarButton toolBarButtonHelp;
		private ToolBarButton toolBarButtonSep1;
		private ToolBarButton toolBarButtonSep2;
		private ToolBarButton toolBarButtonSep3;
		private MenuItem menuItem3;
		private MenuItem menuItemCalc;
		private ToolBarButton toolBarButtonOpen;
		private ToolBarButton toolBarButtonCalc;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Index into lvBills of the row that edit, delete and in-place replacement work on; -1
		/// means no row has been picked.
		/// </summary>
		private int SelectedBill = -1;
		/// <summary>
		/// Path of the current project file. Empty means nothing has been saved or opened yet,
		/// which makes Save ask for a name.
		/// </summary>
		private string crtFile = "";
		/// <summary>
		/// Set in Main and used by the handlers to update the window title.
		/// </summary>
		static MainForm FormHandle;
		/// <summary>
		/// Path of a file dropped on the window, waiting for the open handler. It is cleared once
		/// it is used, or when the user cancels the open.
		/// </summary>
		private string dragFile = "";
		/// <summary>
		/// main函数 (*^__^*) 
		/// </summary>
		[STAThread]
		static void Main()
		{
			// The instance is stored in FormHandle before the message loop starts, so handlers can
			// reach it.
			FormHandle = new MainForm();
			Application.Run(FormHandle);
		}
		public MainForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose releases the designer components; the finalizer path skips
			// managed objects.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemOperation = new System.Windows.Forms.MenuItem();
			this.menuItemSolution = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemCalc = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHome = new System.Windows.Forms.MenuItem();
			this.menuItemHelpBook = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonExecute = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.lvNames = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colOutgoing = new System.Windows.Forms.ColumnHeader();
			this.colIncoming = new System.Windows.Forms.ColumnHeader();
			this.colResult = new System.Windows.Forms.ColumnHeader();
			this.colSolution = new System.Windows.Forms.ColumnHeader();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lvBills = new System.Windows.Forms.ListView();
			this.colActor = new System.Windows.Forms.ColumnHeader();
			this.colAction = new System.Windows.Forms.ColumnHeader();
			this.colAmount = new System.Windows.Forms.ColumnHeader();
			this.colShare = new System.Windows.Forms.ColumnHeader();
			this.colPlus = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemPopNew = new System.Windows.Forms.MenuItem();
			this.menuItemPopEdit = new System.Windows.Forms.MenuItem();
			this.menuItemPopDelete = new System.Windows.Forms.MenuItem();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tabAddPeople = new System.Windows.Forms.TabPage();
			this.btnAddName = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAddName = new System.Windows.Forms.TextBox();
			this.tabAddbill = new System.Windows.Forms.TabPage();
			this.btnDropEdit = new System.Windows.Forms.Button();
			this.btnSelectNone = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.comboActor = new System.Windows.Forms.ComboBox();
			this.btnAddBill = new System.Windows.Forms.Button();
			this.txtPlus = new System.Windows.Forms.TextBox();
			this.checkRef = new System.Windows.Forms.CheckedListBox();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.comboAction = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.saveFileDlg = new System.Windows.Forms.SaveFileDialog();
			this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCalc = new System.Windows.Forms.ToolBarButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabCtrl.SuspendLayout();
			this.tabAddPeople.SuspendLayout();
			this.tabAddbill.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemOperation,
            this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNew,
            this.menuItemOpen,
            this.menuItemClose,
            this.menuItem5,
            this.menuItemSave,
            this.menuItemSaveAs,
            this.menuItem8,
            this.menuItemExit});
			this.menuItemFile.Text = "文件(&F)";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 0;
			this.menuItemNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItemNew.Text = "新建(&N)";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemOpen.Text = "打开(&O)...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Enabled = false;
			this.menuItemClose.Index = 2;
			this.menuItemClose.Text = "关闭(&C)";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "-";
			// 
			// menuItemSave
			// 
			this.menuItemSave.Enabled = false;
			this.menuItemSave.Index = 4;
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "保存(&S)";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Enabled = false;
			this.menuItemSaveAs.Index = 5;
			this.menuItemSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuItemSaveAs.Text = "另存为(&A)...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 6;
			this.menuItem8.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 7;
			this.menuItemExit.Text = "退出(&X)";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemOperation
			// 
			this.menuItemOperation.Index = 1;
			this.menuItemOperation.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSolution,
            this.menuItem1,
            this.menuItemAdd,
            this.menuItemEdit,
            this.menuItemDelete,
            this.menuItem3,
            this.menuItemCalc});
			this.menuItemOperation.Text = "操作(&O)";
			// 
			// menuItemSolution
			// 
			this.menuItemSolution.Index = 0;
			this.menuItemSolution.Text = "生成解决方案(&S)";
			this.menuItemSolution.Click += new System.EventHandler(this.menuItemSolution_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 2;
			this.menuItemAdd.Text = "添加账目(&A)...";
			this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Enabled = false;
			this.menuItemEdit.Index = 3;
			this.menuItemEdit.Text = "修改账目(&E)...";
			this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Enabled = false;
			this.menuItemDelete.Index = 4;
			this.menuItemDelete.Text = "删除账目(&D)";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.Text = "-";
			// 
			// menuItemCalc
			// 
			this.menuItemCalc.Index = 6;
			this.menuItemCalc.Text = "启动计算器(&C)";
			this.menuItemCalc.Click += new System.EventHandler(this.menuItemCalc_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 2;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemHome,
            this.menuItemHelpBook,
            this.menuItem2,
            this.menuItemAbout});
			this.menuItemHelp.Text = "帮助(&H)";
			// 
			// menuItemHome
			// 
			this.menuItemHome.Index = 0;
			this.menuItemHome.Text = "访问作者网站(&V)";
			this.menuItemHome.Click += new System.EventHandler(this.menuItemHome_Click);
			// 
			// menuItemHelpBook
			// 
			this.menuItemHelpBook.Index = 1;
			this.menuItemHelpBook.Text = "使用说明(&H)";
			this.menuItemHelpBook.Click += new System.EventHandler(this.menuItemHelpBook_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 3;
			this.menuItemAbout.Text = "关于(&A)...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// toolBar
			// 
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonOpen,
            this.toolBarButtonSep1,
            this.toolBarButtonAdd,
            this.toolBarButtonEdit,
            this.toolBarButtonDelete,
            this.toolBarButtonSep2,
            this.toolBarButtonExecute,
            this.toolBarButtonSep3,
            this.toolBarButtonCalc,
            this.toolBarButtonHelp});
			this.toolBar.ButtonSize = new System.Drawing.Size(55, 67);
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(672, 73);
			this.toolBar.TabIndex = 0;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonNew.Text = "新建";
			this.toolBarButtonNew.ToolTipText = "建立新的ClearDebts项目";
			// 
			// toolBarButtonSep1
			// 
			this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonAdd
			// 
			this.toolBarButtonAdd.ImageIndex = 1;
			this.toolBarButtonAdd.Text = "添加账目";
			this.toolBarButtonAdd.ToolTipText = "在左侧填写账目信息";
			// 
			// toolBarButtonEdit
			// 
			this.toolBarButtonEdit.Enabled = false;
			this.toolBarButtonEdit.ImageIndex = 2;
			this.toolBarButtonEdit.Text = "修改账目";
			this.toolBarButtonEdit.ToolTipText = "选择账目后可进行修改";
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Enabled = false;
			this.toolBarButtonDelete.ImageIndex = 3;
			this.toolBarButtonDelete.Text = "删除账目";
			this.toolBarButtonDelete.ToolTipText = "选择账目后可删除";
			// 
			// toolBarButtonSep2
			// 
			this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonExecute
			// 
			this.toolBarButtonExecute.ImageIndex = 4;
			this.toolBarButtonExecute.Text = "生成方案";
			this.toolBarButtonExecute.ToolTipText = "生成最终清账解决方案";
			// 
			// toolBarButtonSep3
			// 
			this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.ImageIndex = 5;
			this.toolBarButtonHelp.Text = "帮助";
			this.toolBarButtonHelp.ToolTipText = "访问在线帮助";
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList.ImageSize = new System.Drawing.Size(48, 48);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 560);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(672, 22);
			this.statusBar.TabIndex = 2;
			this.statusBar.Text = " TALLYSOFT.EXAMPLE | 原创";
			// 
			// lvNames
			// 
			this.lvNames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colOutgoing,
            this.colIncoming,
            this.colResult,
            this.colSolution});
			this.lvNames.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lvNames.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.lvNames.FullRowSelect = true;
			this.lvNames.Location = new System.Drawing.Point(0, 463);
			this.lvNames.Name = "lvNames";
			this.lvNames.Size = new System.Drawing.Size(672, 97);
			this.lvNames.TabIndex = 1;
			this.lvNames.View = System.Windows.Forms.View.Details;
			// 
			// colName
			// 
			this.colName.Text = "姓名";
			this.colName.Width = 100;
			// 
			// colOutgoing
			// 
			this.colOutgoing.Text = "垫付";
			this.colOutgoing.Width = 150;
			// 
			// colIncoming
			// 
			this.colIncoming.Text = "入账";
			this.colIncoming.Width = 150;
			// 
			// colResult
			// 
			this.colResult.Text = "计算结果";
			this.colResult.Width = 100;
			// 
			// colSolution
			// 
			this.colSolution.Text = "清账方案";
			this.colSolution.Width = 400;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 460);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(672, 3);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.splitter2);
			this.panel1.Controls.Add(this.tabCtrl);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 73);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(672, 387);
			this.panel1.TabIndex = 4;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.lvBills);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(243, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(429, 387);
			this.panel2.TabIndex = 2;
			// 
			// lvBills
			// 
			this.lvBills.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colActor,
            this.colAction,
            this.colAmount,
            this.colShare,
            this.colPlus});
			this.lvBills.ContextMenu = this.contextMenu;
			this.lvBills.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvBills.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.lvBills.FullRowSelect = true;
			this.lvBills.Location = new System.Drawing.Point(0, 0);
			this.lvBills.Name = "lvBills";
			this.lvBills.Size = new System.Drawing.Size(429, 387);
			this.lvBills.TabIndex = 0;
			this.lvBills.View = System.Windows.Forms.View.Details;
			this.lvBills.Click += new System.EventHandler(this.lvBills_Click);
			this.lvBills.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvBills_MouseUp);
			this.lvBills.Leave += new System.EventHandler(this.lvBills_Leave);
			// 
			// colActor
			// 
			this.colActor.Text = "人物";
			this.colActor.Width = 100;
			// 
			// colAction
			// 
			this.colAction.Text = "行为";
			this.colAction.Width = 150;
			// 
			// colAmount
			// 
			this.colAmount.Text = "金额";
			this.colAmount.Width = 100;
			// 
			// colShare
			// 
			this.colShare.Text = "关联人物（分摊、被欠款）";
			this.colShare.Width = 220;
			// 
			// colPlus
			// 
			this.colPlus.Text = "备注";
			this.colPlus.Width = 200;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPopNew,
            this.menuItemPopEdit,
            this.menuItemPopDelete});
			// 
			// menuItemPopNew
			// 
			this.menuItemPopNew.Index = 0;
			this.menuItemPopNew.Text = "新增(&N)...";
			this.menuItemPopNew.Click += new System.EventHandler(this.menuItemPopNew_Click);
			// 
			// menuItemPopEdit
			// 
			this.menuItemPopEdit.Index = 1;
			this.menuItemPopEdit.Text = "修改(&E)...";
			this.menuItemPopEdit.Click += new System.EventHandler(this.menuItemPopEdit_Click);
			// 
			// menuItemPopDelete
			// 
			this.menuItemPopDelete.Index = 2;
			this.menuItemPopDelete.Text = "删除(&D)";
			this.menuItemPopDelete.Click += new System.EventHandler(this.menuItemPopDelete_Click);
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(240, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 387);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tabAddPeople);
			this.tabCtrl.Controls.Add(this.tabAddbill);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Left;
			this.tabCtrl.Location = new System.Drawing.Point(0, 0);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(240, 387);
			this.tabCtrl.TabIndex = 0;
			// 
			// tabAddPeople
			// 
			this.tabAddPeople.Controls.Add(this.btnAddName);
			this.tabAddPeople.Controls.Add(this.label1);
			this.tabAddPeople.Controls.Add(this.txtAddName);
			this.tabAddPeople.Location = new System.Drawing.Point(4, 21);
			this.tabAddPeople.Name = "tabAddPeople";
			this.tabAddPeople.Size = new System.Drawing.Size(232, 362);
			this.tabAddPeople.TabIndex = 0;
			this.tabAddPeople.Text = "添加人物";
			// 
			// btnAddName
			// 
			this.btnAddName.Location = new System.Drawing.Point(144, 56);
			this.btnAddName.Name = "btnAddName";
			this.btnAddName.TabIndex = 1;
			this.btnAddName.Text = "添加";
			this.btnAddName.Click += new System.EventHandler(this.btnAddName_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(18, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "姓名";
			// 
			// txtAddName
			// 
			this.txtAddName.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.txtAddName.Location = new System.Drawing.Point(72, 21);
			this.txtAddName.Name = "txtAddName";
			this.txtAddName.Size = new System.Drawing.Size(144, 22);
			this.txtAddName.TabIndex = 0;
			this.txtAddName.Text = "";
			// 
			// tabAddbill
			// 
			this.tabAddbill.AutoScroll = true;
			this.tabAddbill.Controls.Add(this.btnDropEdit);
			this.tabAddbill.Controls.Add(this.btnSelectNone);
			this.tabAddbill.Controls.Add(this.btnSelectAll);
			this.tabAddbill.Controls.Add(this.comboActor);
			this.tabAddbill.Controls.Add(this.btnAddBill);
			this.tabAddbill.Controls.Add(this.txtPlus);
			this.tabAddbill.Controls.Add(this.checkRef);
			this.tabAddbill.Controls.Add(this.txtAmount);
			this.tabAddbill.Controls.Add(this.comboAction);
			this.tabAddbill.Controls.Add(this.label6);
			this.tabAddbill.Controls.Add(this.label5);
			this.tabAddbill.Controls.Add(this.label4);
			this.tabAddbill.Controls.Add(this.label3);
			this.tabAddbill.Controls.Add(this.label2);
			this.tabAddbill.Location = new System.Drawing.Point(4, 21);
			this.tabAddbill.Name = "tabAddbill";
			this.tabAddbill.Size = new System.Drawing.Size(232, 362);
			this.tabAddbill.TabIndex = 1;
			this.tabAddbill.Text = "添加账目";
			this.tabAddbill.Click += new System.EventHandler(this.tabAddbill_Click);
			// 
			// btnDropEdit
			// 
			this.btnDropEdit.Location = new System.Drawing.Point(72, 320);
			this.btnDropEdit.Name = "btnDropEdit";
			this.btnDropEdit.TabIndex = 8;
			this.btnDropEdit.Text = "放弃修改";
			this.btnDropEdit.Visible = false;
			this.btnDropEdit.Click += new System.EventHandler(this.btnDropEdit_Click);
			// 
			// btnSelectNone
			// 
			this.btnSelectNone.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSelectNone.Location = new System.Drawing.Point(16, 200);
			this.btnSelectNone.Name = "btnSelectNone";
			this.btnSelectNone.Size = new System.Drawing.Size(48, 16);
			this.btnSelectNone.TabIndex = 5;
			this.btnSelectNone.Text = "NONE";
			this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSelectAll.Location = new System.Drawing.Point(16, 176);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(48, 16);
			this.btnSelectAll.TabIndex = 4;
			this.btnSelectAll.Text = "ALL";
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// comboActor
			// 
			this.comboActor.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.comboActor.Location = new System.Drawing.Point(72, 21);
			this.comboActor.Name = "comboActor";
			this.comboActor.Size = new System.Drawing.Size(144, 21);
			this.comboActor.TabIndex = 0;
			this.comboActor.Leave += new System.EventHandler(this.comboActor_Leave);
			// 
			// btnAddBill
			// 
			this.btnAddBill.Location = new System.Drawing.Point(144, 320);
			this.btnAddBill.Name = "btnAddBill";
			this.btnAddBill.TabIndex = 7;
			this.btnAddBill.Text = "添加";
			this.btnAddBill.Click += new System.EventHandler(this.btnAddBill_Click);
			// 
			// txtPlus
			// 
			this.txtPlus.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.txtPlus.Location = new System.Drawing.Point(72, 232);
			this.txtPlus.Multiline = true;
			this.txtPlus.Name = "txtPlus";
			this.txtPlus.Size = new System.Drawing.Size(144, 72);
			this.txtPlus.TabIndex = 6;
			this.txtPlus.Text = "";
			// 
			// checkRef
			// 
			this.checkRef.CheckOnClick = true;
			this.checkRef.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.checkRef.Location = new System.Drawing.Point(72, 128);
			this.checkRef.Name = "checkRef";
			this.checkRef.Size = new System.Drawing.Size(144, 89);
			this.checkRef.TabIndex = 3;
			// 
			// txtAmount
			// 
			this.txtAmount.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.txtAmount.Location = new System.Drawing.Point(72, 92);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(144, 22);
			this.txtAmount.TabIndex = 2;
			this.txtAmount.Text = "0.00";
			this.txtAmount.Leave += new System.EventHandler(this.txtAmount_Leave);
			// 
			// comboAction
			// 
			this.comboAction.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.comboAction.Items.AddRange(new object[] {
            "垫付(可报销)",
            "垫付(不可报销)",
            "报销发票",
            "欠钱"});
			this.comboAction.Location = new System.Drawing.Point(72, 59);
			this.comboAction.Name = "comboAction";
			this.comboAction.Size = new System.Drawing.Size(144, 21);
			this.comboAction.TabIndex = 1;
			this.comboAction.SelectedIndexChanged += new System.EventHandler(this.comboAction_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 136);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 23);
			this.label6.TabIndex = 4;
			this.label6.Text = "关联人物";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 235);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 23);
			this.label5.TabIndex = 3;
			this.label5.Text = "备注";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 96);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 23);
			this.label4.TabIndex = 2;
			this.label4.Text = "金额";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "行为";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 27);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "人物";
			// 
			// toolBarButtonOpen
			// 
			this.toolBarButtonOpen.ImageIndex = 6;
			this.toolBarButtonOpen.Text = "打开";
			this.toolBarButtonOpen.ToolTipText = "打开cld文件";
			// 
			// toolBarButtonCalc
			// 
			this.toolBarButtonCalc.ImageIndex = 7;
			this.toolBarButtonCalc.Text = "计算器";
			this.toolBarButtonCalc.ToolTipText = "打开Windows自带的计算器";
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(672, 582);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.lvNames);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.toolBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "ClearDebts -- 我善算账";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabCtrl.ResumeLayout(false);
			this.tabAddPeople.ResumeLayout(false);
			this.tabAddbill.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Confirmation is asked only when people are listed; an empty project exits at once.
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			if(lvNames.Items.Count > 0) {
				DialogResult drt;
				drt = MessageBox.Show("确认要退出？", "ClearDebts", MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if(drt != DialogResult.Yes) {
					return;
				}
			}
			Application.Exit();
		}
		private void tabAddbill_Click(object sender, System.EventArgs e)
		{
		}
		private void btnAddName_Click(object sender, System.EventArgs e)
		{
			//添加人物，如有重名不接受
			if(txtAddName.Text == "") {
				return;
			}
			// A comma would corrupt the comma-joined related-name lists stored in bills, and
			// spaces are refused along with commas.
			if(txtAddName.Text.IndexOf(",") > -1 || txtAddName.Text.IndexOf(" ") > -1) {
				MessageBox.Show("请不要在姓名中加空格或逗号", "ClearDebts");
				return;
			}
			// The uppercase comparison rejects any casing of the reserved name, which the
			// calculation methods treat as a placeholder actor with no row.
			if(txtAddName.Text.ToUpper() == "CLEARDEBTS") {
				MessageBox.Show("ClearDebts有特殊用途，请不要使用", "ClearDebts");
				return;
			}
			int i;
			// The duplicate check compares names exactly and case-sensitively.
			for(i=0; i<lvNames.Items.Count; i++) {
				if(txtAddName.Text == lvNames.Items[i].Text) {
					MessageBox.Show("已存在这个姓名，请不要重复输入。", "ClearDebts");
					return;
				}
			}
			// A new person starts with zero totals and an empty plan cell, which keeps the
			// five-cell layout the calculation code indexes into. The same name then goes into the
			// actor combo and the checklist, so all three lists stay in step.
			ListViewItem lstr = new ListViewItem(txtAddName.Text);
			lstr.SubItems.Add("0.00");
			lstr.SubItems.Add("0.00");
			lstr.SubItems.Add("0.00");
			lstr.SubItems.Add("");
			lvNames.Items.Add(lstr);
			comboActor.Items.Add(txtAddName.Text);
			checkRef.Items.Add(txtAddName.Text, false);
			txtAddName.Text = "";
			txtAddName.Focus();
			// Once at least one person exists, close and save become available.
			menuItemClose.Enabled = true;
			menuItemSave.Enabled = true;
			menuItemSaveAs.Enabled = true;
		}
		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			//参照复选框全部选择
			for(int i=0; i<checkRef.Items.Count; i++) {
				checkRef.SetItemChecked(i, true);
			}
		}
		private void btnSelectNone_Click(object sender, System.EventArgs e)
		{
			//参照复选框全部去除
			for(int i=0; i<checkRef.Items.Count; i++) {
				checkRef.SetItemChecked(i, false);
			}
		}
		private void comboActor_Leave(object sender, System.EventArgs e)
		{
			//输入的人物必须在名单里已存在
			if(comboActor.Text == "" || comboActor.Text == "ClearDebts") {
				// Empty text is let through so the user can leave the field. The reserved name
				// passes so that balancing bills can be edited.
				return;
			}
			for(int i=0; i<lvNames.Items.Count; i++) {
				if(lvNames.Items[i].Text == comboActor.Text) {
					return;
				}
			}
			// Any name not in the people list is rejected, the field is cleared and focus is
			// returned to it.
			MessageBox.Show("请选择名单里已存在的姓名", "ClearDebts");
			comboActor.Text = "";
			comboActor.Focus();
		}
		private void txtAmount_Leave(object sender, System.EventArgs e)
		{
			//确认用户输入大金额为数字，而不是字符串
			try {
				// The value is parsed only to validate it; the bill stores the text itself. Empty
				// or non-numeric text throws and lands in the catch.
				Convert.ToDecimal(txtAmount.Text);
			}
			catch(Exception) {
				MessageBox.Show("请输入数字", "ClearDebts");
				txtAmount.Text = "0.00";
				txtAmount.Focus();
			}
		}
		private void btnAddBill_Click(object sender, System.EventArgs e)
		{
			// After this loop, i equals the count only when no name matched.
			int i;
			//验证输入人物是否正确
			for(i=0; i<lvNames.Items.Count; i++) {
				if(lvNames.Items[i].Text == comboActor.Text) {
					break;
				}
			}
			// The reserved actor is accepted so that an edited balancing bill can be written back.
			if(i==lvNames.Items.Count && comboActor.Text != "ClearDebts") {
				MessageBox.Show("请选择名单里已存在的姓名", "ClearDebts");
				comboActor.Text = "";
				comboActor.Focus();
				return;
			}
			//验证输入金额是否为数字
			try {
				Convert.ToDecimal(txtAmount.Text);
			}
			catch(Exception) {
				MessageBox.Show("请输入数字", "ClearDebts");
				txtAmount.Text = "0.00";
				txtAmount.Focus();
				return;
			}
			//验证是否选择了行为类型
			if(comboAction.Text == "") {
				MessageBox.Show("请选择行为类型", "ClearDebts");
				return;
			}
			//垫付(不可报销)型，确认是否有分摊这笔钱的参照人物
			if(comboAction.Text == "垫付(不可报销)") {
				for(i=0; i<checkRef.Items.Count; i++) {
					if(checkRef.GetItemChecked(i)) {
						break;
					}
				}
				// i reaching the count means no box is checked. A non-reimbursable advance must be
				// divided among at least one person.
				if(i == checkRef.Items.Count) {
					MessageBox.Show("不可报销的情况下，请至少选择一个分摊这笔钱的关联人物。", "ClearDebts");
					return;
				}
			}
			ListViewItem lstr = new ListViewItem(comboActor.Text);
			lstr.SubItems.Add(comboAction.Text);
			lstr.SubItems.Add(txtAmount.Text);
			// Builds the related-names cell. For example, checking A and C gives "A,C".
			string tmp = "";
			//Tmp为参照人物单元格
			for(i=0; i<checkRef.Items.Count; i++) {
				if(checkRef.GetItemChecked(i)) {
					if(tmp == "") {
						tmp = tmp + checkRef.Items[i].ToString();
					}
					else {
						tmp = tmp + "," + checkRef.Items[i].ToString();
					}
				}
			}
			// Reimbursable advances and invoice reimbursements involve only the actor, so any
			// checked names are dropped.
			if(comboAction.Text == "垫付(可报销)" || comboAction.Text == "报销发票") {
				tmp = "";
			}
			//欠钱类型，只能有一个人来承担数额
			if(comboAction.Text == "欠钱" && (tmp == "" || CountRef(tmp) != 1)) {
				MessageBox.Show("行为类别为欠钱时，相关人物只能选一个", "ClearDebts");
				return;
			}
			lstr.SubItems.Add(tmp);
			lstr.SubItems.Add(txtPlus.Text);
			//添加记录
			if(btnAddBill.Text == "添加") {
				lvBills.Items.Add(lstr);
			}
			else {
				// In edit mode the button caption acts as the state flag. The selected row is
				// replaced at the same index, so bill order is kept. SelectedBill is then cleared,
				// and the selection handler recomputes it along with the edit and delete
				// enablement.
				lvBills.Items.RemoveAt(SelectedBill);
				lvBills.Items.Insert(SelectedBill, lstr);
				SelectedBill = -1;
				lvBills_Click(sender, e);
			}
			comboActor.Text = "";
			comboAction.Text = "";
			comboActor.SelectedIndex = -1;
			comboAction.SelectedIndex = -1;
			txtAmount.Text = "0.00";
			txtPlus.Text = "";
			for(i=0; i<checkRef.Items.Count; i++) {
				checkRef.SetItemChecked(i, false);
			}
			// Totals are rebuilt from all bills rather than adjusted step by step, which also
			// removes the effect of a replaced row.
			ReCalculate();
			btnAddBill.Text = "添加";
			btnDropEdit.Visible = false;
		}
		private void comboAction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//进行不同行为类型时，所使用的参照复选框的状态
			if(comboAction.Text == "垫付(可报销)" || comboAction.Text == "报销发票") {
				// Disabling the checklist here matches btnAddBill_Click, which discards checked
				// names for these two action types.
				checkRef.Enabled=false;
				btnSelectAll.Enabled=false;
				btnSelectNone.Enabled=false;
			}
			else {
				checkRef.Enabled=true;
				btnSelectAll.Enabled=true;
				btnSelectNone.Enabled=true;
			}
		}
		/// <summary>
		/// Reads one total of the named person as a double, picking the column by its header text:
		/// advanced, received or result. Unknown names, the reserved name and unparsable text all
		/// yield 0. An unmatched column name leaves s empty, and parsing that also ends in 0.
		/// </summary>
		private double LVNamesGet(string name, string colname)
		{
			int i;
			string s="";
			double d=0;
			//提取LvNames控件的某列数据到double型
			if(name == "ClearDebts") {
				return 0;
			}
			for(i=0; i<lvNames.Items.Count; i++) {
				if(name == lvNames.Items[i].Text) {
					if(colname == "垫付") {
						s = lvNames.Items[i].SubItems[1].Text;
					}
					if(colname == "入账") {
						s = lvNames.Items[i].SubItems[2].Text;
					}
					if(colname == "计算结果") {
						s = lvNames.Items[i].SubItems[3].Text;
					}
					break;
				}
			}
			try {
				d = Convert.ToDouble(s);
			}
			catch(Exception) {
				d = 0;
			}
			return d;
		}
		private void LVNamesSet(string name, string colname, double dv)
		{
			int i;
			string s="";
			// Writes to the reserved name are ignored. This is how a balancing bill's own credit
			// drops out.
			if(name == "ClearDebts") {
				return;
			}
			// Values are rounded to two decimals before being written, so 33.3333 is stored as
			// 33.33. Shares therefore may not sum exactly to zero.
			dv = Math.Round(dv, 2);
			s = Convert.ToString(dv);
			for(i=0; i<lvNames.Items.Count; i++) {
				if(name == lvNames.Items[i].Text) {
					if(colname == "垫付") {
						lvNames.Items[i].SubItems[1].Text = s;
					}
					if(colname == "入账") {
						lvNames.Items[i].SubItems[2].Text = s;
					}
					if(colname == "计算结果") {
						lvNames.Items[i].SubItems[3].Text = s;
					}
					break;
				}
			}
		}
		/// <summary>
		/// Counts names as the number of commas plus one, so "A,B,C" gives 3. An empty string still
		/// gives 1.
		/// </summary>
		private int CountRef(string namelist)
		{
			//计算参照人物字符串内一共有几个人名
			int ip=0;
			int i=0;
			// Each search restarts one character past the comma just found.
			while((ip=namelist.IndexOf(",", ip)) > -1) {
				ip++;
				i++;
			}
			return i+1;
		}
		/// <summary>
		/// Applies one bill to the running totals in lvNames. The amount text is parsed again, and
		/// unparsable amounts count as 0. An action string that matches none of the four types
		/// changes nothing.
		/// </summary>
		private void TakeIntoAccount(string actor, string action, string amount, string namelist)
		{
			//计账操作，将一笔账目进行分解，除以相关人物
			double dvalue;
			try {
				dvalue = Convert.ToDouble(amount);
			}
			catch(Exception) {
				dvalue = 0;
			}
			// Reimbursable advance: the actor is owed the amount, and it is added to their
			// advanced total. Nobody is charged, so the results no longer sum to zero until an
			// invoice reimbursement or a balancing bill offsets it.
			if(action == "垫付(可报销)") {
				LVNamesSet(actor, "计算结果", LVNamesGet(actor, "计算结果")+dvalue);
				LVNamesSet(actor, "垫付", LVNamesGet(actor, "垫付")+dvalue);
				return;
			}
			// Non-reimbursable advance: the actor is credited the full amount, and each listed
			// person, the actor too if listed, is debited an equal share. For example, if A pays
			// 90 for A, B and C, A ends at +90-30=60 and B and C at -30 each, which sums to 0.
			if(action == "垫付(不可报销)") {
				int iNum = CountRef(namelist);
				double eachAmount = dvalue / iNum;
				int isp = 0;
				int sp = 0;
				LVNamesSet(actor, "计算结果", LVNamesGet(actor, "计算结果")+dvalue);
				// The trailing comma lets the loop take the last name the same way as the others.
				namelist = namelist + ",";
				while((sp = namelist.IndexOf(",", isp)) > -1) {
					string sTmp = namelist.Substring(isp, sp-isp);
					LVNamesSet(sTmp, "计算结果", LVNamesGet(sTmp, "计算结果")-eachAmount);
					isp = sp+1;
				}
				LVNamesSet(actor, "垫付", LVNamesGet(actor, "垫付")+dvalue);
				return;
			}
			// Invoice reimbursement: the actor has received money, so their result drops and their
			// received total grows by the amount.
			if(action == "报销发票") {
				LVNamesSet(actor, "计算结果", LVNamesGet(actor, "计算结果")-dvalue);
				LVNamesSet(actor, "入账", LVNamesGet(actor, "入账")+dvalue);
				return;
			}
			// Debt: the actor owes the single person in namelist. The actor's result drops and the
			// lender's rises, and the loan is booked as the lender's advance and the actor's
			// receipt. For example, if B owes A 50, B gets -50 and A gets +50.
			if(action == "欠钱") {
				LVNamesSet(actor, "计算结果", LVNamesGet(actor, "计算结果")-dvalue);
				LVNamesSet(namelist, "计算结果", LVNamesGet(namelist, "计算结果")+dvalue);
				LVNamesSet(namelist, "垫付", LVNamesGet(namelist, "垫付")+dvalue);
				LVNamesSet(actor, "入账", LVNamesGet(actor, "入账")+dvalue);
				return;
			}
		}
		/// <summary>
		/// Rebuilds the three numeric totals from scratch by replaying every bill in list order.
		/// The plan column is left as it is, so MakeSolution can call this afterwards without
		/// erasing its text.
		/// </summary>
		private void ReCalculate()
		{
			//重新计算参加人物所应得与应出的数额
			int i=0;
			for(i=0; i<lvNames.Items.Count; i++) {
				lvNames.Items[i].SubItems[1].Text = "0.00";
				lvNames.Items[i].SubItems[2].Text = "0.00";
				lvNames.Items[i].SubItems[3].Text = "0.00";
			}
			for(i=0; i<lvBills.Items.Count; i++) {
				TakeIntoAccount(lvBills.Items[i].Text, lvBills.Items[i].SubItems[1].Text, lvBills.Items[i].SubItems[2].Text,
					lvBills.Items[i].SubItems[3].Text);
			}
		}
		/// <summary>
		/// Sums every person's result and rounds to two places. A nonzero sum is the amount not
		/// offset by other bills, such as a reimbursable advance with no matching invoice
		/// reimbursement.
		/// </summary>
		private double CheckJustClear()
		{
			//计算出有多大一笔金额没有对上
			int i;
			double damount = 0;
			for(i=0; i<lvNames.Items.Count; i++) {
				damount = damount + LVNamesGet(lvNames.Items[i].Text, "计算结果");
			}
			damount = Math.Round(damount, 2);
			return damount;
		}
		/// <summary>
		/// Adds a synthetic non-reimbursable advance by the reserved actor, shared by every person
		/// in the checklist. LVNamesSet ignores the reserved actor, so only the equal shares take
		/// effect. For example, an unmatched 30 among three people subtracts 10 from each and
		/// brings the sum to 0; a negative amount adds the shares instead.
		/// </summary>
		private void BalanceAmount(double amount)
		{
			//添加一笔记录，使之能对上
			ListViewItem lstr = new ListViewItem("ClearDebts");
			lstr.SubItems.Add("垫付(不可报销)");
			lstr.SubItems.Add(Convert.ToString(amount));
			string str = "";
			for(int i=0; i<checkRef.Items.Count; i++) {
				if(str == "") {
					str = str + checkRef.Items[i].ToString();
				}
				else {
					str = str + "," + checkRef.Items[i].ToString();
				}
			}
			lstr.SubItems.Add(str);
			lstr.SubItems.Add("平摊没对上的账目");
			lvBills.Items.Add(lstr);
		}
		private void menuItemSolution_Click(object sender, System.EventArgs e)
		{
			//计生成清账解决方案
			double damount = CheckJustClear();
			string strout="";
			// The 0.1 tolerance absorbs the two-decimal rounding of shares.
			if(Math.Abs(damount) >= 0.1) {
				string msg = "有 " + Convert.ToString(damount) + " 元的账没有对上，可能是因为垫付的这部分钱没有开发票。" +
					"这部分钱分摊么?\n选“是”，则自动分摊；选“否”则请再自行添加新账目(暂不计算清账方案)。";
				DialogResult drt = MessageBox.Show(msg, "ClearDebts", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if(drt == DialogResult.Yes) {
					BalanceAmount(damount);
					ReCalculate();
					// After balancing, the handler runs again. It reaches the plan branch once the
					// sum is within tolerance, and otherwise asks again.
					menuItemSolution_Click(sender, e);//就再试一下吧，万一还没平的话......
				}
				return;
			}
			// MakeSolution writes each person's plan into the last column, and those plans are
			// gathered here into one message with a line for each person who must pay.
			MakeSolution();
			for(int i=0; i<lvNames.Items.Count; i++) {
				if(lvNames.Items[i].SubItems[4].Text != "") {
					strout = strout + lvNames.Items[i].Text + ": " + lvNames.Items[i].SubItems[4].Text + "\n";
				}
			}
			strout = strout + "\n以上结算方案仅供参考，谢谢使用！";
			MessageBox.Show(strout, "ClearDebts");
		}
		/// <summary>
		/// Greedy settlement on the result column. Each pass finds the highest result (the
		/// creditor) and the lowest (the debtor), moves the smaller of their magnitudes so at least
		/// one of them reaches about zero, and records on the debtor's row a payment to the
		/// creditor. For example, with A 60, B -30, C -30: B pays A 30, then C pays A 30, then all
		/// are 0 and the loop stops. ReCalculate then restores the results this loop consumed.
		/// </summary>
		private void MakeSolution()
		{
			int i;
			int posMax = -1;
			int posMin = -1;
			double dMaxRes = 0;
			double dMinRes = 0;
			double dRes = 0;
			for(i=0; i<lvNames.Items.Count; i++) {
				lvNames.Items[i].SubItems[4].Text = "";
			}
			while(true) {
				for(i=0; i<lvNames.Items.Count; i++) {
					dRes = Convert.ToDouble(lvNames.Items[i].SubItems[3].Text);
					// Strict comparisons keep the first row among ties. Both positions start at
					// -1, so the first row seeds both on every pass.
					if(posMax == -1 || dRes > dMaxRes) {
						dMaxRes = dRes;
						posMax = i;
					}
					if(posMin == -1 || dRes < dMinRes) {
						dMinRes = dRes;
						posMin = i;
					}
				}
				// The loop stops once the spread between highest and lowest is under 0.5. An empty
				// or one-person list stops on the first pass.
				if(dMaxRes - dMinRes < 0.5) {
					break;
				}
				if(Math.Abs(dMaxRes) > Math.Abs(dMinRes)) {
					dRes = Math.Abs(dMinRes);
				}
				else {
					dRes = Math.Abs(dMaxRes);
				}
				LVNamesSet(lvNames.Items[posMax].Text, "计算结果", LVNamesGet(lvNames.Items[posMax].Text, "计算结果")-dRes);
				LVNamesSet(lvNames.Items[posMin].Text, "计算结果", LVNamesGet(lvNames.Items[posMin].Text, "计算结果")+dRes);
				// (int)(dRes+0.5) rounds the transfer half up to a whole number, so 29.5 prints as
				// 30. Printed sums can therefore differ slightly from the exact balances.
				lvNames.Items[posMin].SubItems[4].Text = lvNames.Items[posMin].SubItems[4].Text +
					"给 " + lvNames.Items[posMax].Text + " " + Convert.ToString((int)(dRes+0.5)) + " 元; ";
				posMax = -1;
				posMin = -1;
			}
			ReCalculate();
		}
		/// <summary>
		/// After confirmation, clears people, bills and both input lists, and returns to an
		/// untitled project with the file commands disabled. Calling lvBills_Click on the emptied
		/// list disables edit and delete.
		/// </summary>
		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			if(lvNames.Items.Count > 0) {
				DialogResult drt;
				drt = MessageBox.Show("新建将清除当前数据，继续么？", "ClearDebts", MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if(drt != DialogResult.Yes) {
					return;
				}
			}
			lvNames.Items.Clear();
			lvBills.Items.Clear();
			lvBills_Click(sender, e);
			comboActor.Items.Clear();
			checkRef.Items.Clear();
			crtFile = "";
			FormHandle.Text = "ClearDebts -- 我善算账";
			menuItemClose.Enabled = false;
			menuItemSave.Enabled = false;
			menuItemSaveAs.Enabled = false;
		}
		/// <summary>
		/// Performs the same reset as New, behind a close prompt.
		/// </summary>
		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			if(lvNames.Items.Count > 0) {
				DialogResult drt;
				drt = MessageBox.Show("确认要关闭？", "ClearDebts", MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if(drt != DialogResult.Yes) {
					return;
				}
			}
			lvNames.Items.Clear();
			lvBills.Items.Clear();
			lvBills_Click(sender, e);
			comboActor.Items.Clear();
			checkRef.Items.Clear();
			crtFile = "";
			FormHandle.Text = "ClearDebts -- 我善算账";
			menuItemClose.Enabled = false;
			menuItemSave.Enabled = false;
			menuItemSaveAs.Enabled = false;
		}
		/// <summary>
		/// Loads the selected bill into the bill form and enters edit mode by relabelling the add
		/// button, which btnAddBill_Click tests. It needs SelectedBill to be a valid row; the
		/// selection handlers set it when they enable this command.
		/// </summary>
		private void menuItemEdit_Click(object sender, System.EventArgs e)
		{
			int i;
			int beginp = 0;
			int endp = 0;
			string tstr;
			btnAddBill.Text = "修改";
			btnDropEdit.Visible = true;
			tabCtrl.SelectedIndex = 1;
			for(i=0; i<checkRef.Items.Count; i++) {
				checkRef.SetItemChecked(i, false);
			}
			comboActor.Text = lvBills.Items[SelectedBill].Text;
			comboAction.Text = lvBills.Items[SelectedBill].SubItems[1].Text;
			txtAmount.Text = lvBills.Items[SelectedBill].SubItems[2].Text;
			txtPlus.Text = lvBills.Items[SelectedBill].SubItems[4].Text;
			// The trailing comma lets the split loop tick each stored related name in the
			// checklist. Names no longer present stay unchecked.
			tstr = lvBills.Items[SelectedBill].SubItems[3].Text + ",";
			while((endp=tstr.IndexOf(",", beginp)) > -1) {
				string tstr1 = tstr.Substring(beginp, endp-beginp);
				for(i=0; i<checkRef.Items.Count; i++) {
					if(checkRef.Items[i].ToString() == tstr1) {
						checkRef.SetItemChecked(i, true);
					}
				}
				beginp = endp+1;
			}
		}
		/// <summary>
		/// Leaves edit mode and clears the form; the bill list is not touched.
		/// </summary>
		private void btnDropEdit_Click(object sender, System.EventArgs e)
		{
			btnAddBill.Text = "添加";
			btnDropEdit.Visible = false;
			comboActor.Text = "";
			comboAction.Text = "";
			comboActor.SelectedIndex = -1;
			comboAction.SelectedIndex = -1;
			txtAmount.Text = "0.00";
			txtPlus.Text = "";
			for(int i=0; i<checkRef.Items.Count; i++) {
				checkRef.SetItemChecked(i, false);
			}
		}
		private void lvBills_Leave(object sender, System.EventArgs e)
		{
			// If focus moves to the toolbar, the commands stay enabled so its edit and delete
			// buttons can still act on the selection. The context-menu items are not changed here.
			if(this.ActiveControl == toolBar) {
				return;
			}
			menuItemEdit.Enabled = false;
			menuItemDelete.Enabled = false;
			toolBarButtonEdit.Enabled = false;
			toolBarButtonDelete.Enabled = false;
		}
		/// <summary>
		/// Repeats the selection check of lvBills_Click on mouse-up. It records the first selected
		/// row in SelectedBill and enables or disables the edit and delete commands.
		/// </summary>
		private void lvBills_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			for(int i=0; i<lvBills.Items.Count; i++) {
				if(lvBills.Items[i].Selected) {
					menuItemEdit.Enabled = true;
					menuItemDelete.Enabled = true;
					menuItemPopEdit.Enabled = true;
					menuItemPopDelete.Enabled = true;
					toolBarButtonEdit.Enabled = true;
					toolBarButtonDelete.Enabled = true;
					this.SelectedBill = i;
					return;
				}
			}
			menuItemEdit.Enabled = false;
			menuItemDelete.Enabled = false;
			menuItemPopEdit.Enabled = false;
			menuItemPopDelete.Enabled = false;
			toolBarButtonEdit.Enabled = false;
			toolBarButtonDelete.Enabled = false;
		}
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			// Deleting during an edit would shift the row index that the pending edit will
			// replace.
			if(btnAddBill.Text == "修改") {
				MessageBox.Show("修改数据时请不要进行删除操作", "ClearDebts");
				return;
			}
			// Totals are rebuilt and the selection re-read afterwards, since the old index may now
			// point to another row or past the end.
			lvBills.Items.RemoveAt(SelectedBill);
			ReCalculate();
			lvBills_Click(sender, e);
		}
		private void menuItemAdd_Click(object sender, System.EventArgs e)
		{
			tabCtrl.SelectedIndex = 1;
			comboActor.Focus();
		}
		/// <summary>
		/// Writes the project to crtFile, asking for a path first when there is none. The format is
		/// the people count, one name per line, the bill count, then five lines per bill in column
		/// order. FileMode.Create truncates an existing file, and a cancelled dialog writes
		/// nothing.
		/// </summary>
		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			StreamWriter outfile=null;
			try {
				if(crtFile == "") {
					saveFileDlg.Filter = "ClearDebts文件 (*.cld)|*.cld|All files (*.*)|*.*";
					if(saveFileDlg.ShowDialog() == DialogResult.OK) {
						crtFile = saveFileDlg.FileName;
						outfile = new StreamWriter(saveFileDlg.OpenFile());
					}
					else {
						return;
					}
				}
				else {
					FileStream tFile = new FileStream(crtFile, FileMode.Create, FileAccess.Write, FileShare.Read);
					outfile = new StreamWriter(tFile);
				}
				if(crtFile != "") {
					int i;
					outfile.WriteLine(lvNames.Items.Count.ToString());
					for(i=0; i<lvNames.Items.Count; i++) {
						outfile.WriteLine(lvNames.Items[i].Text);
					}
					outfile.WriteLine(lvBills.Items.Count.ToString());
					for(i=0; i<lvBills.Items.Count; i++) {
						outfile.WriteLine(lvBills.Items[i].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[1].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[2].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[3].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[4].Text);
					}
					outfile.Close();
					FormHandle.Text = "ClearDebts -- 我善算账  [" + crtFile + "]";
					menuItemClose.Enabled = true;
					menuItemSave.Enabled = true;
					menuItemSaveAs.Enabled = true;
				}
			}
			catch(Exception) {
				// Closing releases the file even when the flush in Close fails again.
				if(outfile != null) {
					try {
						outfile.Close();
					}
					catch(Exception) {
					}
				}
				MessageBox.Show("保存文件失败!", "ClearDebts");
			}
		}
		/// <summary>
		/// Loads a project. The path comes from dragFile when a drop set it, otherwise from the
		/// open dialog. The current data is cleared only after the file has opened; then names and
		/// bills are read in the format the save methods write, and ReCalculate rebuilds the
		/// totals.
		/// </summary>
		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			StreamReader infile=null;
			if(lvNames.Items.Count > 0) {
				DialogResult drt;
				drt = MessageBox.Show("打开文件将清除当前数据，继续么？", "ClearDebts", MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if(drt != DialogResult.Yes) {
					// Dropping the pending path here stops a later Open from reusing it without
					// asking.
					dragFile = "";
					return;
				}
			}
			try {
				if(dragFile == "") {
					openFileDlg.Filter = "ClearDebts文件 (*.cld)|*.cld|All files (*.*)|*.*";
					if(openFileDlg.ShowDialog() == DialogResult.OK) {
						crtFile = openFileDlg.FileName;
						infile = new StreamReader(openFileDlg.FileName);
					}
					else {
						return;
					}
				}
				else {
					crtFile = dragFile;
					dragFile = "";
					FileStream FileS = new FileStream(crtFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					infile = new StreamReader(FileS);
				}
			}
			catch(Exception) {
				MessageBox.Show("打开文件失败！", "ClearDebts");
				crtFile = "";
				return;
			}
			lvNames.Items.Clear();
			lvBills.Items.Clear();
			lvBills_Click(sender, e);
			comboActor.Items.Clear();
			checkRef.Items.Clear();
			// Each short read shows a message and returns with crtFile cleared, leaving whatever
			// was read so far in the lists. The finally block still closes the reader on those
			// returns. Every line is trimmed, so leading or trailing spaces in notes are lost.
			try {
				string inf = infile.ReadLine();
				int ipNum;
				if(inf != null) {
					ipNum = Convert.ToInt32(inf.Trim());
				}
				else {
					MessageBox.Show("读取人数时出错！", "ClearDebts");
					crtFile = "";
					return;
				}
				int i;
				for(i=0; i<ipNum; i++) {
					inf = infile.ReadLine();
					if(inf != null) {
						inf = inf.Trim();
					}
					else {
						MessageBox.Show("读取人名时出错！", "ClearDebts");
						crtFile = "";
						return;
					}
					ListViewItem lstr = new ListViewItem(inf);
					lstr.SubItems.Add("0.00");
					lstr.SubItems.Add("0.00");
					lstr.SubItems.Add("0.00");
					lstr.SubItems.Add("");
					lvNames.Items.Add(lstr);
					comboActor.Items.Add(inf);
					// Each name goes into all three lists, as in btnAddName_Click, but without its
					// duplicate or comma checks.
					checkRef.Items.Add(inf);
				}
				inf = infile.ReadLine();
				int iBNum;
				if(inf != null) {
					iBNum = Convert.ToInt32(inf.Trim());
				}
				else {
					MessageBox.Show("读取账单数时出错！", "ClearDebts");
					crtFile = "";
					return;
				}
				for(i=0; i<iBNum; i++) {
					inf = infile.ReadLine();
					if(inf != null) {
						inf = inf.Trim();
					}
					else {
						MessageBox.Show("读取账单[人物]时出错！", "ClearDebts");
						crtFile = "";
						return;
					}
					ListViewItem lstr = new ListViewItem(inf);
					inf = infile.ReadLine();
					if(inf != null) {
						inf = inf.Trim();
					}
					else {
						MessageBox.Show("读取账单[行为]时出错！", "ClearDebts");
						crtFile = "";
						return;
					}
					lstr.SubItems.Add(inf);
					inf = infile.ReadLine();
					if(inf != null) {
						inf = inf.Trim();
					}
					else {
						MessageBox.Show("读取账单[金额]时出错！", "ClearDebts");
						crtFile = "";
						return;
					}
					lstr.SubItems.Add(inf);
					inf = infile.ReadLine();
					if(inf != null) {
						inf = inf.Trim();
					}
					else {
						MessageBox.Show("读取账单[关联人物]时出错！", "ClearDebts");
						crtFile = "";
						return;
					}
					lstr.SubItems.Add(inf);
					inf = infile.ReadLine();
					if(inf != null) {
						inf = inf.Trim();
					}
					else {
						MessageBox.Show("读取账单[备注]时出错！", "ClearDebts");
						crtFile = "";
						return;
					}
					lstr.SubItems.Add(inf);
					lvBills.Items.Add(lstr);
				}
				// Bills are loaded as stored text, and their amounts are first parsed here.
				// Unparsable amounts count as 0.
				ReCalculate();

			}
			catch(Exception) {
				MessageBox.Show("读取cld文件时出现异常，请确认文件格式正确。", "ClearDebts");
				crtFile = "";
			}
			finally {
				infile.Close();
			}
			// Reached after a full read, or after a caught exception with crtFile empty, but not
			// after the short-read returns.
			FormHandle.Text = "ClearDebts -- 我善算账  [" + crtFile + "]";
			menuItemClose.Enabled = true;
			menuItemSave.Enabled = true;
			menuItemSaveAs.Enabled = true;
		}
		/// <summary>
		/// Asks for a path on every call, then writes the same format as menuItemSave_Click and
		/// confirms with a message.
		/// </summary>
		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			saveFileDlg.Filter = "ClearDebts文件 (*.cld)|*.cld|All files (*.*)|*.*";
			StreamWriter outfile = null;
			try {
				if(saveFileDlg.ShowDialog() == DialogResult.OK) {
					crtFile = saveFileDlg.FileName;
					outfile = new StreamWriter(saveFileDlg.OpenFile());
					int i;
					outfile.WriteLine(lvNames.Items.Count.ToString());
					for(i=0; i<lvNames.Items.Count; i++) {
						outfile.WriteLine(lvNames.Items[i].Text);
					}
					outfile.WriteLine(lvBills.Items.Count.ToString());
					for(i=0; i<lvBills.Items.Count; i++) {
						outfile.WriteLine(lvBills.Items[i].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[1].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[2].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[3].Text);
						outfile.WriteLine(lvBills.Items[i].SubItems[4].Text);
					}
					outfile.Close();
					MessageBox.Show("已保存！", "ClearDebts");
					FormHandle.Text = "ClearDebts -- 我善算账  [" + crtFile + "]";
					menuItemClose.Enabled = true;
					menuItemSave.Enabled = true;
					menuItemSaveAs.Enabled = true;
				}
			}
			catch(Exception) {
				// Closing releases the file even when the flush in Close fails again.
				if(outfile != null) {
					try {
						outfile.Close();
					}
					catch(Exception) {
					}
				}
				MessageBox.Show("保存文件失败!", "ClearDebts");
			}
		}
		private void menuItemHome_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.tallysoft.example/");
		}
		private void menuItemHelpBook_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://help.tallysoft.example/pro/cleardebts/");
		}
		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			// The about box is shown modally, owned by this form.
			AboutForm abt = new AboutForm();
			abt.ShowDialog(this);
		}
		private void menuItemPopEdit_Click(object sender, System.EventArgs e)
		{
			menuItemEdit_Click(sender, e);
		}
		/// <summary>
		/// Scans for the first selected row, stores its index in SelectedBill and enables every
		/// edit and delete command. With no selection it disables them and leaves SelectedBill
		/// unchanged. Other handlers call it after changing the list to resynchronise this state.
		/// </summary>
		private void lvBills_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<lvBills.Items.Count; i++) {
				if(lvBills.Items[i].Selected) {
					menuItemEdit.Enabled = true;
					menuItemDelete.Enabled = true;
					menuItemPopEdit.Enabled = true;
					menuItemPopDelete.Enabled = true;
					toolBarButtonEdit.Enabled = true;
					toolBarButtonDelete.Enabled = true;
					this.SelectedBill = i;
					return;
				}
			}
			menuItemEdit.Enabled = false;
			menuItemDelete.Enabled = false;
			menuItemPopEdit.Enabled = false;
			menuItemPopDelete.Enabled = false;
			toolBarButtonEdit.Enabled = false;
			toolBarButtonDelete.Enabled = false;
		}
		private void menuItemPopDelete_Click(object sender, System.EventArgs e)
		{
			menuItemDelete_Click(sender, e);
		}
		private void menuItemPopNew_Click(object sender, System.EventArgs e)
		{
			menuItemAdd_Click(sender, e);
		}
		/// <summary>
		/// Dispatches by button position. Positions 2, 6 and 8 are separators and match no case, so
		/// inserting or reordering buttons in InitializeComponent shifts these numbers.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch(toolBar.Buttons.IndexOf(e.Button)) {
				case 0:
					menuItemNew_Click(sender, e);
					break;
				case 1:
					menuItemOpen_Click(sender, e);
					break;
				case 3:
					menuItemAdd_Click(sender, e);
					break;
				case 4:
					menuItemEdit_Click(sender, e);
					break;
				case 5:
					menuItemDelete_Click(sender, e);
					break;
				case 7:
					menuItemSolution_Click(sender, e);
					break;
				case 9:
					menuItemCalc_Click(sender, e);
					break;
				case 10:
					menuItemHelpBook_Click(sender, e);
					break;
			}
		}
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is cancelled when people are listed and the user does not confirm.
			if(lvNames.Items.Count > 0) {
				DialogResult drt;
				drt = MessageBox.Show("确认要退出么？", "ClearDebts", MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if(drt != DialogResult.Yes) {
					e.Cancel = true;
					//退出这函数，应该就会继续用户的操作了
				}
			}
		}
		private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the first dropped file is opened. The path goes through dragFile because
			// menuItemOpen_Click takes no path argument.
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop);
				dragFile = fileName[0];
				menuItemOpen_Click(sender, e);
			}
		}
		private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The copy effect tells the shell that file drops are accepted; any other data is
			// refused.
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.Copy;
			}
			else {
				e.Effect = DragDropEffects.None;
			}
		}
		private void menuItemCalc_Click(object sender, System.EventArgs e)
		{
			// Launches the system calculator by its executable name.
			System.Diagnostics.Process.Start("calc");
		}
	}
}
