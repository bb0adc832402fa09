/*
 * Drives MainForm through its private controls and event handlers by reflection, checking people,
 * bills, balances, settlement plans, saving, opening and the menus. SetUp builds and shows a fresh
 * form and records it in the static FormHandle field, as program start does. TearDown empties the
 * names list before closing, so closing raises no confirmation that nothing would answer. Helpers
 * fill controls and press buttons. Answer runs a call while a timer clicks the matching button on
 * any other open form and records its text, so modal dialogs opened inside the call are answered
 * and checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
namespace ClearDebts.Tests
{
	/// <summary>
	/// 通过程序自己的控件和事件处理函数测试 ../shared/JOBS.md 里的各项功能
	/// </summary>
	[TestFixture]
	public class MainFormTests
	{
		/// <summary>
		/// One flag set reaches both the static FormHandle field and the instance fields and
		/// handlers.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		private MainForm form;
		[SetUp]
		public void OpenForm()
		{
			// 和 Main 一样：建立主窗口并记入 FormHandle，Show 代替 Application.Run
			form = new MainForm();
			// The field is static, so the target object is null.
			typeof(MainForm).GetField("FormHandle", Private).SetValue(null, form);
			form.Show();
		}
		[TearDown]
		public void CloseForm()
		{
			// Skips closing when a test has already disposed the form.
			if(!form.IsDisposed) {
				Field<ListView>("lvNames").Items.Clear();
				form.Close();
				form.Dispose();
			}
		}
		private T Field<T>(string name)
		{
			// A misspelled name yields a null FieldInfo and so a NullReferenceException rather
			// than a clear failure.
			return (T)typeof(MainForm).GetField(name, Private).GetValue(form);
		}
		private void Call(string handler, EventArgs e)
		{
			// Handlers take (sender, EventArgs), so the form itself is passed as sender; an
			// exception in the handler arrives wrapped in a TargetInvocationException.
			typeof(MainForm).GetMethod(handler, Private).Invoke(form, new object[] { form, e });
		}
		private void Call(string handler)
		{
			Call(handler, EventArgs.Empty);
		}
		/// <summary>
		/// 运行 call，用文字为 button 的按钮（只有 OK 时用 OK）回答其间弹出的每个对话框，返回各对话框的内容
		/// </summary>
		private List<string> Answer(string button, ThreadStart call)
		{
			List<string> said = new List<string>();
			// A Windows Forms timer ticks on the UI thread, so it keeps firing inside the nested
			// message loop of any modal dialog that call opens.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate {
				// The forms are copied to an array first because clicking a button closes its
				// dialog and changes OpenForms.
				Form[] open = new Form[Application.OpenForms.Count];
				((System.Collections.ICollection)Application.OpenForms).CopyTo(open, 0);
				foreach(Form dlg in open) {
					foreach(Control c in dlg.Controls) {
						// The OK fallback lets notices with one button be dismissed even when
						// another text is asked for, so Answer("Yes") still closes an OK-only
						// error.
						if(!(dlg is MainForm) && c is Button && (c.Text == button || c.Text == "OK")) {
							FieldInfo text = dlg.GetType().GetField("msgbox_text", Private);
							// A dialog with a private msgbox_text field is recorded by its
							// message; other dialogs, such as the about form, are recorded by
							// their title.
							said.Add(text == null ? dlg.Text : (string)text.GetValue(dlg));
							((Button)c).PerformClick();
							// At most one dialog is answered per tick, and a dialog opened by that
							// click is handled on a later tick.
							return;
						}
					}
				}
			};
			timer.Start();
			try {
				call();
			}
			finally {
				// Disposing stops the timer, so it cannot click dialogs raised by later calls.
				timer.Dispose();
			}
			// Empty when no dialog with a matching button appeared, which for adds means the bill
			// was accepted.
			return said;
		}
		private void AddPeople(params string[] names)
		{
			// The name box and the add button sit on the first tab page.
			Field<TabControl>("tabCtrl").SelectedIndex = 0;
			foreach(string name in names) {
				Field<TextBox>("txtAddName").Text = name;
				Field<Button>("btnAddName").PerformClick();
			}
		}
		private List<string> AddBill(string actor, string action, string amount, params string[] related)
		{
			CheckedListBox checkRef = Field<CheckedListBox>("checkRef");
			Field<TabControl>("tabCtrl").SelectedIndex = 1;
			Field<ComboBox>("comboActor").Text = actor;
			Field<ComboBox>("comboAction").Text = action;
			Field<TextBox>("txtAmount").Text = amount;
			foreach(string name in related) {
				// A name missing from the list gives IndexOf -1, and SetItemChecked then throws.
				checkRef.SetItemChecked(checkRef.Items.IndexOf(name), true);
			}
			return Answer("OK", delegate { Field<Button>("btnAddBill").PerformClick(); });
		}
		private void SelectBill(int index)
		{
			Field<ListView>("lvBills").Items[index].Selected = true;
			// Setting Selected does not run the click handler, so it is invoked directly to update
			// the form's selection state.
			Call("lvBills_Click");
		}
		/// <summary>
		/// 名单的 垫付/入账/计算结果 三列，如 "A 90/0.00/60; B 0.00/0.00/-30; "
		/// </summary>
		private string Balances()
		{
			string s = "";
			foreach(ListViewItem item in Field<ListView>("lvNames").Items) {
				// Worked example from J3: A pays 90 shared by A, B and C, so A's result is 90 − 30
				// = 60 and B's and C's are −30 each.
				s += item.Text + " " + item.SubItems[1].Text + "/" + item.SubItems[2].Text + "/" + item.SubItems[3].Text + "; ";
			}
			return s;
		}
		private bool CanDelete()
		{
			// False only when both the menu item and the toolbar button are disabled.
			return Field<MenuItem>("menuItemDelete").Enabled || Field<ToolBarButton>("toolBarButtonDelete").Enabled;
		}
		private void ClickToolBar(int index)
		{
			ToolBar toolBar = Field<ToolBar>("toolBar");
			// Buttons are indexed with separators included, so 3 opens the bill tab, 4 edits, 5
			// deletes, 7 settles and 0 starts anew.
			Call("toolBar_ButtonClick", new ToolBarButtonClickEventArgs(toolBar.Buttons[index]));
		}
		private string Bills()
		{
			string s = "";
			foreach(ListViewItem item in Field<ListView>("lvBills").Items) {
				// The five columns are actor, action, amount, related names and note.
				for(int i=0; i<5; i++) {
					s += item.SubItems[i].Text + (i < 4 ? "|" : "; ");
				}
			}
			return s;
		}
		private string Plans()
		{
			string s = "";
			foreach(ListViewItem item in Field<ListView>("lvNames").Items) {
				// Column 4 holds each person's payment plan, which stays empty until a settlement
				// runs.
				s += item.Text + ":" + item.SubItems[4].Text + " ";
			}
			return s;
		}
		private string TempFile(string content)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, content);
			return path;
		}
		private List<string> Drop(string path)
		{
			DataObject data = new DataObject(DataFormats.FileDrop, new string[] { path });
			DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
			// Confirmations are answered Yes, and error notices fall back to OK.
			return Answer("Yes", delegate { Call("MainForm_DragDrop", e); });
		}
		[Test]
		public void J1_StartShowsMainWindow()
		{
			string menus = "";
			foreach(MenuItem item in form.Menu.MenuItems) {
				menus += item.Text + " ";
			}
			Assert.AreEqual("文件(&F) 操作(&O) 帮助(&H) ", menus);
			ToolBar toolBar = Field<ToolBar>("toolBar");
			int separators = 0;
			foreach(ToolBarButton button in toolBar.Buttons) {
				if(button.Style == ToolBarButtonStyle.Separator) {
					separators++;
				}
				else {
					// The button text labels any failure.
					Assert.That(button.ImageIndex, Is.InRange(0, toolBar.ImageList.Images.Count - 1), button.Text);
				}
			}
			// Eleven buttons less three separators leaves eight image buttons, one for each of the
			// eight images.
			Assert.AreEqual(11, toolBar.Buttons.Count);
			Assert.AreEqual(3, separators);
			Assert.AreEqual(8, toolBar.ImageList.Images.Count);
			Assert.IsNotNull(form.Icon);
			TabControl tabCtrl = Field<TabControl>("tabCtrl");
			Assert.AreEqual("添加人物", tabCtrl.TabPages[0].Text);
			Assert.AreEqual("添加账目", tabCtrl.TabPages[1].Text);
			Assert.IsTrue(Field<ListView>("lvBills").Visible && Field<ListView>("lvNames").Visible);
			// The status text starts with a space.
			Assert.AreEqual(" TALLYSOFT.EXAMPLE | 原创", Field<StatusBar>("statusBar").Text);
			Assert.AreEqual("ClearDebts -- 我善算账", form.Text);
		}
		[Test]
		public void J2_AddPerson()
		{
			AddPeople("A");
			ListViewItem item = Field<ListView>("lvNames").Items[0];
			Assert.AreEqual("A 0.00/0.00/0.00; ", Balances());
			Assert.AreEqual("", item.SubItems[4].Text);
			Assert.AreEqual("A", Field<ComboBox>("comboActor").Items[0]);
			Assert.AreEqual("A", Field<CheckedListBox>("checkRef").Items[0]);
			Assert.IsTrue(Field<MenuItem>("menuItemClose").Enabled && Field<MenuItem>("menuItemSave").Enabled && Field<MenuItem>("menuItemSaveAs").Enabled);
		}
		[Test]
		public void J3_AddBill()
		{
			AddPeople("A", "B", "C");
			Call("menuItemAdd_Click");
			Assert.AreEqual(1, Field<TabControl>("tabCtrl").SelectedIndex);
			Assert.IsEmpty(AddBill("A", "垫付(不可报销)", "90", "A", "B", "C"));
			Assert.AreEqual("A|垫付(不可报销)|90|A,B,C|; ", Bills());
			Assert.AreEqual("A 90/0.00/60; B 0.00/0.00/-30; C 0.00/0.00/-30; ", Balances());
			// After an add, the amount resets to 0.00 and every related name is unchecked.
			Assert.AreEqual("0.00", Field<TextBox>("txtAmount").Text);
			Assert.IsEmpty(Field<CheckedListBox>("checkRef").CheckedItems);
		}
		[Test]
		public void J3_PickSameEntriesAgain()
		{
			AddPeople("A");
			Call("menuItemAdd_Click");
			// Picking the same entries twice checks that an identical second bill is accepted, not
			// refused as a duplicate.
			for(int i=0; i<2; i++) {
				Field<ComboBox>("comboActor").SelectedIndex = 0;
				Field<ComboBox>("comboAction").SelectedIndex = 0;
				Field<TextBox>("txtAmount").Text = "10";
				Assert.IsEmpty(Answer("OK", delegate { Field<Button>("btnAddBill").PerformClick(); }));
			}
			Assert.AreEqual("A|垫付(可报销)|10||; A|垫付(可报销)|10||; ", Bills());
		}
		[Test]
		public void J3_BillFormControls()
		{
			AddPeople("A", "B");
			CheckedListBox checkRef = Field<CheckedListBox>("checkRef");
			Call("btnSelectAll_Click");
			Assert.AreEqual(2, checkRef.CheckedItems.Count);
			Call("btnSelectNone_Click");
			Assert.AreEqual(0, checkRef.CheckedItems.Count);
			Field<ComboBox>("comboAction").Text = "报销发票";
			// An invoice reimbursement takes no related people, so the checklist and its buttons
			// are disabled; choosing debt enables them again.
			Assert.IsFalse(checkRef.Enabled || Field<Button>("btnSelectAll").Enabled || Field<Button>("btnSelectNone").Enabled);
			Field<ComboBox>("comboAction").Text = "欠钱";
			Assert.IsTrue(checkRef.Enabled && Field<Button>("btnSelectAll").Enabled && Field<Button>("btnSelectNone").Enabled);
			ComboBox comboActor = Field<ComboBox>("comboActor");
			comboActor.Text = "ClearDebts";
			// ClearDebts is accepted as an actor without a dialog, although it is refused as a
			// person's name.
			Assert.IsEmpty(Answer("OK", delegate { Call("comboActor_Leave"); }));
			comboActor.Text = "X";
			Assert.AreEqual(new string[] { "请选择名单里已存在的姓名" }, Answer("OK", delegate { Call("comboActor_Leave"); }));
			// A refused name is cleared from the box.
			Assert.AreEqual("", comboActor.Text);
			Field<TextBox>("txtAmount").Text = "abc";
			Assert.AreEqual(new string[] { "请输入数字" }, Answer("OK", delegate { Call("txtAmount_Leave"); }));
			Assert.AreEqual("0.00", Field<TextBox>("txtAmount").Text);
		}
		[Test]
		public void J4_EditBill()
		{
			AddPeople("A", "B");
			// B owes A 20.
			AddBill("B", "欠钱", "20", "A");
			AddBill("A", "垫付(可报销)", "10");
			SelectBill(0);
			Call("menuItemEdit_Click");
			Assert.AreEqual("修改", Field<Button>("btnAddBill").Text);
			Assert.AreEqual("B", Field<ComboBox>("comboActor").Text);
			Assert.AreEqual("欠钱", Field<ComboBox>("comboAction").Text);
			Assert.AreEqual("20", Field<TextBox>("txtAmount").Text);
			Assert.AreEqual(new object[] { "A" }, Field<CheckedListBox>("checkRef").CheckedItems);
			Field<TextBox>("txtAmount").Text = "5";
			// In edit mode the same button changes the selected bill in place.
			Field<Button>("btnAddBill").PerformClick();
			Assert.AreEqual("B|欠钱|5|A|; A|垫付(可报销)|10||; ", Bills());
			// A's result is the reimbursable 10 plus the 5 that B owes, 15; B ends at −5.
			Assert.AreEqual("A 15/0.00/15; B 0.00/5/-5; ", Balances());
			Assert.AreEqual("添加", Field<Button>("btnAddBill").Text);
			// Finishing an edit clears the selection state, so delete is disabled.
			Assert.IsFalse(CanDelete());
			SelectBill(1);
			Call("menuItemEdit_Click");
			Field<TextBox>("txtAmount").Text = "99";
			// Dropping the edit discards the 99 and restores add mode.
			Call("btnDropEdit_Click");
			Assert.AreEqual("添加", Field<Button>("btnAddBill").Text);
			Assert.AreEqual("B|欠钱|5|A|; A|垫付(可报销)|10||; ", Bills());
		}
		[Test]
		public void J5_DeleteBill()
		{
			AddPeople("A", "B");
			AddBill("A", "垫付(可报销)", "10");
			AddBill("B", "报销发票", "4");
			SelectBill(0);
			Call("menuItemDelete_Click");
			Assert.AreEqual("B|报销发票|4||; ", Bills());
			// Deleting A's bill removes A's 10, and B's invoice of 4 remains as −4.
			Assert.AreEqual("A 0.00/0.00/0.00; B 0.00/4/-4; ", Balances());
			Assert.IsFalse(CanDelete());
		}
		[Test]
		public void J6_SettlementPlan()
		{
			AddPeople("A", "B", "C");
			AddBill("A", "垫付(不可报销)", "90", "A", "B", "C");
			List<string> said = Answer("OK", delegate { Call("menuItemSolution_Click"); });
			// A, who is owed money, gets an empty plan.
			Assert.AreEqual("A: B:给 A 30 元;  C:给 A 30 元;  ", Plans());
			Assert.AreEqual(new string[] { "B: 给 A 30 元; \nC: 给 A 30 元; \n\n以上结算方案仅供参考，谢谢使用！" }, said);
			Assert.AreEqual("A 90/0.00/60; B 0.00/0.00/-30; C 0.00/0.00/-30; ", Balances());
		}
		[Test]
		public void J7_NewAndClose()
		{
			AddPeople("A");
			AddBill("A", "垫付(可报销)", "10");
			SelectBill(0);
			// A changed title shows that New and Close restore the default one.
			form.Text = "x";
			Assert.AreEqual(new string[] { "新建将清除当前数据，继续么？" }, Answer("Yes", delegate { Call("menuItemNew_Click"); }));
			Assert.AreEqual("", Balances() + Bills());
			Assert.IsFalse(CanDelete());
			Assert.AreEqual(0, Field<ComboBox>("comboActor").Items.Count + Field<CheckedListBox>("checkRef").Items.Count);
			Assert.AreEqual("ClearDebts -- 我善算账", form.Text);
			Assert.IsFalse(Field<MenuItem>("menuItemClose").Enabled || Field<MenuItem>("menuItemSave").Enabled || Field<MenuItem>("menuItemSaveAs").Enabled);
			AddPeople("A");
			AddBill("A", "垫付(可报销)", "10");
			SelectBill(0);
			form.Text = "x";
			Assert.AreEqual(new string[] { "确认要关闭？" }, Answer("Yes", delegate { Call("menuItemClose_Click"); }));
			Assert.AreEqual("", Balances() + Bills());
			Assert.IsFalse(CanDelete());
			Assert.AreEqual("ClearDebts -- 我善算账", form.Text);
		}
		[Test]
		public void J8_Save()
		{
			AddPeople("A", "B");
			AddBill("A", "欠钱", "7", "B");
			Field<TextBox>("txtPlus").Text = "note";
			AddBill("B", "垫付(可报销)", "3");
			// Old content longer than the saved text checks that saving leaves no trailing lines.
			string path = TempFile("old content that is longer than the new one");
			// With a current file set, Save writes there without asking for a path.
			typeof(MainForm).GetField("crtFile", Private).SetValue(form, path);
			Call("menuItemSave_Click");
			// Layout: person count, names, bill count, then five lines per bill; the note typed
			// after the first add lands on the second bill.
			Assert.AreEqual(new string[] { "2", "A", "B", "2", "A", "欠钱", "7", "B", "", "B", "垫付(可报销)", "3", "", "note" }, File.ReadAllLines(path));
			Assert.AreEqual("ClearDebts -- 我善算账  [" + path + "]", form.Text);
			File.Delete(path);
		}
		[Test]
		public void J9_Open()
		{
			// One bill in which A pays 30 shared by A and B, so A opens at +15 and B at −15.
			string path = TempFile("2\nA\nB\n1\nA\n垫付(不可报销)\n30\nA,B\nnote\n");
			AddPeople("X");
			AddBill("X", "垫付(可报销)", "1");
			SelectBill(0);
			Assert.AreEqual(new string[] { "打开文件将清除当前数据，继续么？" }, Drop(path));
			Assert.AreEqual("A|垫付(不可报销)|30|A,B|note; ", Bills());
			Assert.IsFalse(CanDelete());
			Assert.AreEqual("A 30/0.00/15; B 0.00/0.00/-15; ", Balances());
			// Only the opened names remain, not the earlier X.
			Assert.AreEqual(new object[] { "A", "B" }, Field<CheckedListBox>("checkRef").Items);
			Assert.AreEqual("ClearDebts -- 我善算账  [" + path + "]", form.Text);
			File.Delete(path);
		}
		[Test]
		public void J10_Exit()
		{
			AddPeople("A");
			// Two confirmations are answered, and the second matches the one that closing the form
			// raises.
			Assert.AreEqual(new string[] { "确认要退出？", "确认要退出么？" }, Answer("Yes", delegate { Call("menuItemExit_Click"); }));
			Assert.IsFalse(form.Visible);
			// Application.Exit 留下的退出消息在此处理掉，否则下一个对话框会立即关闭
			Application.DoEvents();
		}
		[Test]
		public void J11_About()
		{
			// Afterwards only the main form stays open.
			Assert.AreEqual(new string[] { "关于 ClearDebts" }, Answer("确定", delegate { Call("menuItemAbout_Click"); }));
			foreach(Form open in Application.OpenForms) {
				Assert.IsInstanceOf(typeof(MainForm), open);
			}
		}
		[Test]
		public void J13_Calculator()
		{
			string dir = Path.Combine(Path.GetTempPath(), "calc-" + Guid.NewGuid());
			Directory.CreateDirectory(dir);
			string ran = Path.Combine(dir, "ran");
			// The script named calc touches a marker file when run, proving the menu launched it.
			File.WriteAllText(Path.Combine(dir, "calc"), "#!/bin/sh\ntouch '" + ran + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "calc")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// Putting the directory first in PATH makes the launch resolve to the script; the
			// colon separator suits Unix-like systems.
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			try {
				Call("menuItemCalc_Click");
			}
			finally {
				// PATH is restored even if the handler throws.
				Environment.SetEnvironmentVariable("PATH", path);
			}
			// The launch runs in its own process, so this waits up to 100 × 50 ms = 5 s for the
			// marker.
			for(int i=0; i<100 && !File.Exists(ran); i++) {
				Thread.Sleep(50);
			}
			Assert.IsTrue(File.Exists(ran));
			Directory.Delete(dir, true);
		}
		[Test]
		public void ToolBarAndPopupRunTheirMenus()
		{
			AddPeople("A");
			AddBill("A", "垫付(可报销)", "10");
			TabControl tabCtrl = Field<TabControl>("tabCtrl");
			tabCtrl.SelectedIndex = 0;
			ClickToolBar(3);
			Assert.AreEqual(1, tabCtrl.SelectedIndex);
			SelectBill(0);
			ClickToolBar(4);
			Assert.AreEqual("修改", Field<Button>("btnAddBill").Text);
			Call("btnDropEdit_Click");
			ClickToolBar(5);
			Assert.AreEqual("", Bills());
			// Settling through toolbar button 7 shows the same closing note as the menu.
			List<string> said = Answer("OK", delegate { ClickToolBar(7); });
			StringAssert.EndsWith("以上结算方案仅供参考，谢谢使用！", said[0]);
			Assert.AreEqual(new string[] { "新建将清除当前数据，继续么？" }, Answer("No", delegate { ClickToolBar(0); }));
			tabCtrl.SelectedIndex = 0;
			// The popup menu's New item opens the bill tab.
			Call("menuItemPopNew_Click");
			Assert.AreEqual(1, tabCtrl.SelectedIndex);
		}
		[Test]
		public void ToolBarClickTakesFocusFromBills()
		{
			AddPeople("A");
			AddBill("A", "垫付(可报销)", "10");
			Field<ListView>("lvBills").Focus();
			SelectBill(0);
			// 和鼠标点击一样经 WndProc 按下、松开 删除账目：Mono 的工具栏在按下时取得焦点
			ToolBar toolBar = Field<ToolBar>("toolBar");
			System.Drawing.Rectangle r = toolBar.Buttons[5].Rectangle;
			// Packs y in the high word and x in the low word at the button's centre; for example,
			// a 24×22 button at (100, 2) gives (13 << 16) | 112.
			IntPtr at = (IntPtr)((r.Y + r.Height / 2) << 16 | (r.X + r.Width / 2));
			foreach(int msg in new int[] { 0x201, 0x202 }) {
				// Press and release go through WndProc, as a real click does, so the bill must
				// still be deleted after the toolbar takes focus.
				typeof(ToolBar).GetMethod("WndProc", Private).Invoke(toolBar, new object[] { Message.Create(toolBar.Handle, msg, (IntPtr)1, at) });
			}
			Assert.AreEqual("", Bills());
		}
		[Test]
		public void BalancesOfEachAction()
		{
			AddPeople("A", "B", "C");
			AddBill("A", "垫付(可报销)", "50");
			Assert.AreEqual("A 50/0.00/50; B 0.00/0.00/0.00; C 0.00/0.00/0.00; ", Balances());
			AddBill("B", "报销发票", "50");
			// An invoice of 50 counts as money received, so B ends at −50.
			Assert.AreEqual("A 50/0.00/50; B 0.00/50/-50; C 0.00/0.00/0.00; ", Balances());
			AddBill("C", "欠钱", "20", "B");
			// C owes B 20, so B's result rises from −50 to −30 and C's falls to −20.
			Assert.AreEqual("A 50/0.00/50; B 20/50/-30; C 0.00/20/-20; ", Balances());
			AddBill("C", "垫付(不可报销)", "90", "A", "B");
			// C pays 90 shared by A and B, 45 each: A 50 − 45 = 5, B −30 − 45 = −75 and C −20 + 90
			// = 70.
			Assert.AreEqual("A 50/0.00/5; B 20/50/-75; C 90/20/70; ", Balances());
		}
		[Test]
		public void AddBillRefusals()
		{
			AddPeople("A", "B");
			Assert.AreEqual(new string[] { "请选择名单里已存在的姓名" }, AddBill("X", "垫付(可报销)", "1"));
			Assert.AreEqual(new string[] { "请输入数字" }, AddBill("A", "垫付(可报销)", "abc"));
			Assert.AreEqual(new string[] { "请选择行为类型" }, AddBill("A", "", "1"));
			Assert.AreEqual(new string[] { "不可报销的情况下，请至少选择一个分摊这笔钱的关联人物。" }, AddBill("A", "垫付(不可报销)", "1"));
			Assert.AreEqual(new string[] { "行为类别为欠钱时，相关人物只能选一个" }, AddBill("A", "欠钱", "1"));
			Assert.AreEqual(new string[] { "行为类别为欠钱时，相关人物只能选一个" }, AddBill("A", "欠钱", "1", "A", "B"));
			Assert.AreEqual("", Bills());
			Assert.IsEmpty(AddBill("ClearDebts", "垫付(不可报销)", "10", "A", "B"));
			// ClearDebts gets no row of its own, and its 10 is split as −5 for each of A and B.
			Assert.AreEqual("A 0.00/0.00/-5; B 0.00/0.00/-5; ", Balances());
		}
		[Test]
		public void AddPersonRefusals()
		{
			AddPeople("A");
			string[] names = { "", "A B", "A,B", "cleardebts", "A" };
			// Null means the empty name is ignored without a dialog; lowercase cleardebts is still
			// refused, and the last A is a duplicate.
			string[] messages = { null, "请不要在姓名中加空格或逗号", "请不要在姓名中加空格或逗号", "ClearDebts有特殊用途，请不要使用", "已存在这个姓名，请不要重复输入。" };
			for(int i=0; i<names.Length; i++) {
				List<string> said = Answer("OK", delegate { AddPeople(names[i]); });
				Assert.AreEqual(messages[i] == null ? new string[0] : new string[] { messages[i] }, said, names[i]);
			}
			Assert.AreEqual("A 0.00/0.00/0.00; ", Balances());
		}
		[Test]
		public void DeleteRefusedWhileEditing()
		{
			AddPeople("A");
			AddBill("A", "垫付(可报销)", "10");
			SelectBill(0);
			Call("menuItemEdit_Click");
			Assert.AreEqual(new string[] { "修改数据时请不要进行删除操作" }, Answer("OK", delegate { Call("menuItemDelete_Click"); }));
			Assert.AreEqual("A|垫付(可报销)|10||; ", Bills());
		}
		[Test]
		public void SettlementRules()
		{
			AddPeople("A", "B", "C");
			AddBill("A", "垫付(可报销)", "30");
			List<string> said = Answer("No", delegate { Call("menuItemSolution_Click"); });
			Assert.AreEqual(1, said.Count);
			// No one balances A's reimbursable 30, so settling reports the gap and asks whether to
			// share it; answering No changes nothing.
			StringAssert.StartsWith("有 30 元的账没有对上", said[0]);
			Assert.AreEqual("A|垫付(可报销)|30||; ", Bills());
			Assert.AreEqual("A: B: C: ", Plans());
			said = Answer("Yes", delegate { Call("menuItemSolution_Click"); });
			Assert.AreEqual(2, said.Count);
			// Answering Yes adds a ClearDebts bill of 30 shared by all three, giving A 30 − 10 =
			// 20 and B and C −10 each.
			Assert.AreEqual("A|垫付(可报销)|30||; ClearDebts|垫付(不可报销)|30|A,B,C|平摊没对上的账目; ", Bills());
			Assert.AreEqual("A 30/0.00/20; B 0.00/0.00/-10; C 0.00/0.00/-10; ", Balances());
			Assert.AreEqual("A: B:给 A 10 元;  C:给 A 10 元;  ", Plans());
			Answer("Yes", delegate { Call("menuItemNew_Click"); });
			AddPeople("A", "B", "C");
			AddBill("B", "欠钱", "10", "A");
			AddBill("C", "欠钱", "20", "A");
			Answer("OK", delegate { Call("menuItemSolution_Click"); });
			// With only debts, each debtor pays A exactly what they owe.
			Assert.AreEqual("A: B:给 A 10 元;  C:给 A 20 元;  ", Plans());
		}
		[Test]
		public void OpenErrorsAndRefusals()
		{
			string path = TempFile("2\nA\n");
			// A count of 2 with one name is reported as a name read error without any
			// confirmation, whereas a non-numeric count asks first and then reports a format
			// error.
			Assert.AreEqual(new string[] { "读取人名时出错！" }, Drop(path));
			File.WriteAllText(path, "two\n");
			Assert.AreEqual(new string[] { "打开文件将清除当前数据，继续么？", "读取cld文件时出现异常，请确认文件格式正确。" }, Drop(path));
			File.Delete(path);
			AddPeople("A");
			Assert.AreEqual(new string[] { "新建将清除当前数据，继续么？" }, Answer("No", delegate { Call("menuItemNew_Click"); }));
			Assert.AreEqual(new string[] { "确认要关闭？" }, Answer("No", delegate { Call("menuItemClose_Click"); }));
			Assert.AreEqual(new string[] { "确认要退出？" }, Answer("No", delegate { Call("menuItemExit_Click"); }));
			// Closing the window with people listed asks first, and answering No keeps the window
			// and its data.
			Assert.AreEqual(new string[] { "确认要退出么？" }, Answer("No", delegate { form.Close(); }));
			Assert.IsTrue(form.Visible);
			Assert.AreEqual("A 0.00/0.00/0.00; ", Balances());
		}
	}
}
