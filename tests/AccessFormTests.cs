/*
 * Drives the main window through its own buttons and tree, on SQLite files built for each test in
 * a fresh temporary folder. Each test gets its own instance, so the folder and the shown form are
 * per test, and Dispose removes both. MakeDatabase writes a file and returns a connection string
 * with a Jet provider whose Data Source is that file. Click presses a button while a timer answers
 * every modal dialog the handler opens: the connection dialog gets the string and is confirmed,
 * and any other dialog is read as a message box and closed. The returned list of message texts
 * tells whether the handler reported an error.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using NHFrog.Lib;
using Xunit;

// Mono's Windows Forms is not made for several UI threads: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NHFrog.Tests
{
	/// <summary>
	/// The main window, run through its own buttons and tree on SQLite files made in a
	/// temporary folder. Each modal dialog that a handler opens is answered here: the connection
	/// dialog gets a connection string, a message box is closed and its text kept.
	/// </summary>
	public class AccessFormTests : IDisposable
	{
		/// <summary>
		/// Declared types are written as OleDbType names so the columns come back with those types.
		/// For example, WChar(40) gives WChar with length 40. Orders has primary key Id and a
		/// not-null Customer. Product has no key, which the second half of the generate test needs.
		/// </summary>
		const string Shop =
			"create table Orders (Id Integer primary key, Customer WChar(40) not null, Amount Decimal, Paid Boolean, Created DBTimeStamp);" +
			"create table Product (Code VarWChar(20), Name VarWChar(200));";

		/// <summary>
		/// A random folder name keeps the files of one test apart from those of any other run.
		/// </summary>
		readonly string mFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly AccessForm mForm = new AccessForm();

		public AccessFormTests()
		{
			Directory.CreateDirectory(mFolder);
			// Showing the form creates its controls' handles. The first test checks that the form
			// is visible.
			mForm.Show();
		}

		public void Dispose()
		{
			mForm.Dispose();
			// The recursive delete removes every database file the test made.
			Directory.Delete(mFolder, true);
		}

		[Fact]
		public void StartShowsTheEmptyWindow()
		{
			Assert.True(mForm.Visible);
			Assert.Equal("Access数据库", mForm.Text);
			Assert.Empty(Tree.Nodes);
			Assert.Equal("打开", Find<Button>("btnOK").Text);
			Assert.Equal("生成", Find<Button>("button1").Text);
		}

		[Fact]
		public void OpenListsTheTablesAndTheirColumns()
		{
			string shop = MakeDatabase("shop.db", Shop);
			// An empty list means no message box appeared, so the open succeeded.
			Assert.Empty(Click("btnOK", shop));

			Assert.Equal(shop, Find<TextBox>("txtFile").Text);
			TreeNode root = Tree.Nodes.Cast<TreeNode>().Single();
			Assert.Equal("表", root.Text);
			Assert.Equal(new[] { "Orders", "Product" }, Texts(root));
			TreeNode orders = root.Nodes[0];
			Assert.Equal("Orders", ((TableInfo)orders.Tag).TableName);
			// A node reads name [type], adds (length) only where the declared type gave one, as
			// for Customer, and adds [PK] for key columns.
			Assert.Equal(new[] { "Id [Integer][PK]", "Customer [WChar(40)]", "Amount [Decimal]", "Paid [Boolean]", "Created [DBTimeStamp]" }, Texts(orders));
			ColumnInfo customer = (ColumnInfo)orders.Nodes[1].Tag;
			Assert.Equal(OleDbType.WChar, customer.DataType);
			Assert.Equal(40, customer.MaxLength);
			Assert.False(customer.AllowDBNull);
			Assert.False(customer.IsPrimaryKey);
			Assert.True(((ColumnInfo)orders.Nodes[0].Tag).IsPrimaryKey);
			// Amount has no not null, so it allows nulls. Customer was declared not null.
			Assert.True(((ColumnInfo)orders.Nodes[2].Tag).AllowDBNull);

			// A second file replaces the tree.
			Assert.Empty(Click("btnOK", MakeDatabase("other.db", "create table Customer (Name WChar(10))")));
			Assert.Equal(new[] { "Customer" }, Texts(Tree.Nodes.Cast<TreeNode>().Single()));
		}

		[Fact]
		public void OpenOfAMissingFileShowsTheErrorAndKeepsTheTree()
		{
			Click("btnOK", MakeDatabase("shop.db", Shop));
			string missing = Path.Combine(mFolder, "missing.db");

			// Single also asserts that exactly one message box appeared.
			string message = Click("btnOK", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + missing).Single();

			Assert.NotEmpty(message);
			Assert.Equal(new[] { "Orders", "Product" }, Texts(Tree.Nodes[0]));
			// Besides the error, the open must not have created the missing file.
			Assert.False(File.Exists(missing));
		}

		[Fact]
		public void CheckingATableChecksItsColumns()
		{
			Click("btnOK", MakeDatabase("shop.db", Shop));
			TreeNode orders = Tree.Nodes[0].Nodes[0];

			// Setting Checked in code is enough for the form to carry the check to every column
			// node, both on and off.
			orders.Checked = true;
			Assert.All(orders.Nodes.Cast<TreeNode>(), node => Assert.True(node.Checked));
			orders.Checked = false;
			Assert.All(orders.Nodes.Cast<TreeNode>(), node => Assert.False(node.Checked));
		}

		[Fact]
		public void GenerateWritesTheClassAndMappingOfTheCheckedColumns()
		{
			Click("btnOK", MakeDatabase("shop.db", Shop));
			TreeNode orders = Tree.Nodes[0].Nodes[0];
			orders.Checked = true;
			// Index 4 is Created. Once unchecked, it must be absent from both outputs, as asserted
			// below.
			orders.Nodes[4].Checked = false;
			// A selected column stands for its table.
			Tree.SelectedNode = orders.Nodes[1];

			// No connection dialog opens here, so the null string is never written.
			Assert.Empty(Click("button1", null));

			string code = Find<TextBox>("txtCode").Text;
			Assert.Contains("namespace dordeDex.Test", code);
			Assert.Contains("public class Orders", code);
			Assert.Contains("private string mCustomer;", code);
			Assert.Contains("public decimal Amount", code);
			Assert.Contains("public bool Paid", code);
			string xml = Find<TextBox>("txtXml").Text;
			Assert.Contains("<class name=\"dordeDex.Test.Orders,dordeDex.Test\" table=\"Orders\">", xml);
			// The Integer key maps to Int32 with an identity generator.
			Assert.Contains("<id name=\"Id\" column=\"Id\" type=\"Int32\">", xml);
			Assert.Contains("<generator class=\"identity\" />", xml);
			Assert.Contains("<property name=\"Customer\" column=\"Customer\" type=\"string\" length=\"40\" />", xml);
			Assert.Contains("<property name=\"Paid\" column=\"Paid\" type=\"Boolean\" />", xml);
			Assert.DoesNotContain("Created", code + xml);

			// A table without a primary key still gets its class element.
			TreeNode product = Tree.Nodes[0].Nodes[1];
			product.Checked = true;
			Tree.SelectedNode = product;
			Assert.Empty(Click("button1", null));
			Assert.Contains("<property name=\"Name\" column=\"Name\" type=\"string\" length=\"200\" />", Find<TextBox>("txtXml").Text);
		}

		[Fact]
		public void GenerateWithoutATableShowsTheMessage()
		{
			// With no file open the tree is empty, and the same message appears as when the root
			// node, which is no table, is selected. The outputs then stay at their initial texts.
			Assert.Equal(new[] { "没有选中的内容" }, Click("button1", null));

			Click("btnOK", MakeDatabase("shop.db", Shop));
			Tree.SelectedNode = Tree.Nodes[0];
			Assert.Equal(new[] { "没有选中的内容" }, Click("button1", null));
			Assert.Equal("代码", Find<TextBox>("txtCode").Text);
			Assert.Equal("", Find<TextBox>("txtXml").Text);
		}

		TreeView Tree
		{
			get { return Find<TreeView>("treeView1"); }
		}

		T Find<T>(string name) where T : Control
		{
			// The search covers all nested controls, and Single asserts that exactly one control
			// has the name.
			return (T)mForm.Controls.Find(name, true).Single();
		}

		static string[] Texts(TreeNode node)
		{
			return node.Nodes.Cast<TreeNode>().Select(child => child.Text).ToArray();
		}

		string MakeDatabase(string name, string sql)
		{
			string path = Path.Combine(mFolder, name);
			// Without FailIfMissing, opening creates the file. The form's open, by contrast, fails
			// on a missing file.
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
			{
				connection.Open();
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = sql;
					// One command runs the whole script, so Shop creates both of its tables.
					command.ExecuteNonQuery();
				}
			}
			return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path;
		}

		/// <summary>
		/// Clicks a button of the window and answers the dialogs that its handler opens; returns
		/// the texts of the message boxes.
		/// </summary>
		List<string> Click(string buttonName, string connectionString)
		{
			List<string> messages = new List<string>();
			// A Windows Forms timer ticks on the UI thread. While the handler waits in ShowDialog,
			// the dialog's modal loop delivers the ticks, so the answer arrives before
			// PerformClick returns.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// ToList takes a copy, because closing dialogs changes OpenForms during the loop.
				// The filter leaves out the main window and hidden forms.
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(open => open != mForm && open.Visible).ToList())
				{
					// The connection dialog is recognised by its text box name. Every other
					// visible form is taken as a message box.
					Control[] text = dialog.Controls.Find("txtConnectionString", true);
					if (text.Length > 0)
					{
						// btnOK carries DialogResult.OK, so clicking it ends the modal dialog with
						// OK.
						text[0].Text = connectionString;
						((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
					}
					else
					{
						// The message text is read by reflection from the non-public instance
						// field msgbox_text of the dialog.
						messages.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
						dialog.Close();
					}
				}
			};
			timer.Start();
			try
			{
				// PerformClick runs the handler synchronously, so messages are complete when it
				// returns.
				Find<Button>(buttonName).PerformClick();
			}
			finally
			{
				// The timer is disposed even if the handler throws, so it cannot answer dialogs
				// from a later click.
				timer.Dispose();
			}
			return messages;
		}
	}
}
