/*
 * Provides a Windows Forms front end that lets the user pick an OLE DB data source, lists its
 * tables and columns in a checkable tree, and turns the checked columns of one table into C# class
 * source and an NHibernate mapping XML. Opening a source fills the tree: each table node is tagged
 * with a TableInfo and each column node with a ColumnInfo. Generating reads those tags back from
 * the selected table. The shared connection and the primary-key view must be set up by listing
 * tables before any column can be flagged as a key.
 */
namespace NHFrog.Lib
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
    using ADODB;			//应用api方式要加的
    using OleDB = System.Data.OleDb;	//必须用  NET(原有的OleDB有冲突)
	using NHFrogGeneratorWizard;	//IDGeneratorKinds
    	
	/// <summary>
	/// 主窗体类
	/// </summary>
	public class AccessForm : System.Windows.Forms.Form	
	{
		private System.Data.OleDb.OleDbCommand oCom;
		/// <summary>
		/// Kept open between clicks; the table list and every column schema read go through this
		/// one connection.
		/// </summary>
		private System.Data.OleDb.OleDbConnection oCon;		
		
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Rows of the Primary_Keys schema for all tables, refiltered for each column by
		/// isPrimaryKey; it stays null until listTable runs.
		/// </summary>
		private System.Data.DataView viewPrimaryKey;			//主键视图
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox txtXml;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 初始化窗口
		/// </summary>
		public AccessForm()
		{
			InitializeComponent();
			oCom=new System.Data.OleDb.OleDbCommand();
			oCon=new System.Data.OleDb.OleDbConnection();
			viewPrimaryKey=null;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessForm));

			this.treeView1 = new System.Windows.Forms.TreeView();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtXml = new System.Windows.Forms.TextBox();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(96, 24);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(256, 21);
			this.txtFile.TabIndex = 0;
			this.txtFile.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(360, 24);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(48, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "打开";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "Access数据库";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtFile);
			this.groupBox1.Controls.Add(this.btnOK);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(704, 56);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "数据库";
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(152, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 477);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.groupBox3);
			this.panel1.Controls.Add(this.splitter2);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.splitter1);
			this.panel1.Controls.Add(this.treeView1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 56);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(704, 477);
			this.panel1.TabIndex = 4;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.txtXml);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox3.Location = new System.Drawing.Point(155, 243);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(549, 234);
			this.groupBox3.TabIndex = 5;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "配置文件(*.hmb.xml)";
			// 
			// txtXml
			// 
			this.txtXml.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtXml.Location = new System.Drawing.Point(3, 17);
			this.txtXml.Multiline = true;
			this.txtXml.Name = "txtXml";
			this.txtXml.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtXml.Size = new System.Drawing.Size(543, 214);
			this.txtXml.TabIndex = 0;
			this.txtXml.Text = "";
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(155, 240);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(549, 3);
			this.splitter2.TabIndex = 4;
			this.splitter2.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtCode);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox2.Location = new System.Drawing.Point(155, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(549, 240);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "类代码(*.cs)";
			// 
			// txtCode
			// 
			this.txtCode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtCode.Location = new System.Drawing.Point(3, 17);
			this.txtCode.Multiline = true;
			this.txtCode.Name = "txtCode";
			this.txtCode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtCode.Size = new System.Drawing.Size(543, 220);
			this.txtCode.TabIndex = 2;
			this.txtCode.Text = "代码";
			// 
			// treeView1
			// 
			this.treeView1.CheckBoxes = true;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(152, 477);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(416, 24);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(48, 23);
			this.button1.TabIndex = 3;
			this.button1.Text = "生成";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// AccessForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(704, 533);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox1);
			this.Name = "AccessForm";
			this.Text = "Access数据库";
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new AccessForm());
		}


		private void button1_Click(object sender, System.EventArgs e)
		{
			TreeNode selNode=treeView1.SelectedNode;	//选定的节点
			
			// The root node carries no Tag, so selecting it is treated the same as selecting
			// nothing.
			if (selNode==null || selNode.Tag==null)
			{
				MessageBox.Show("没有选中的内容");
				return;
			}
 
			//检查节点选中的是表还是列
			DbObject selObject=(DbObject)selNode.Tag;
			// For a column node the parent table node is used, so selecting a table or any of its
			// columns gives the same output.
			if (selObject.GetTypeFlag()=="COLUMN")
			{
				selNode=selNode.Parent;	//取得父节点
			}

			//表描述
			TableInfo tableInfo=(TableInfo)selNode.Tag;			
			//代码
			CodeManage code=new CodeManage("dordeDex.Test",tableInfo.TableName);
			//映射文件
			HbmXmlManage hbm=new HbmXmlManage("dordeDex.Test",tableInfo.TableName,tableInfo.TableName);
			//迭代每个要导出的列(属性)
			foreach (TreeNode node in selNode.Nodes)
			{
				if (node.Checked==false) continue;	//未选中不导出
				//转换列信息
				ColumnInfo col=(ColumnInfo)node.Tag;
				// CodeManage keys its columns by name, so adding the same column name twice throws
				// here.
				code.AddProperty(col);
				PropertyInfo prop=new PropertyInfo(col);
				// A key column becomes the mapping's id element with an identity generator instead
				// of a property element, though it still gets a property in the class code.
				if (col.IsPrimaryKey) 	//是主键
				{
					hbm.SetIDField(prop,IDGeneratorKinds.identity);
				}
				else
				{
					hbm.AddProperty(prop);
				}
			}
			//显示代码
			this.txtCode.Text=code.GenerateCode();
			this.txtXml.Text=hbm.GenerateCode();			
		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{	
			MSDASC.DataLinksClass DataSources  = new MSDASC.DataLinksClass();
            //DataLinksClass类是一个连接数据对象，包括PromptNew() 和PromptEdit()两种方法，一个用于创建另一个用于编辑
            //你也可以在建立连接对象的时候从Connection对象的Instance参数中取得，
            //但是必须要改成典型的OLE DB连接对象
                       
			ADODB.ConnectionClass pcon=new ADODB.ConnectionClass();
			//设置该指针为源对象指针
			object pCon=pcon; 
			// Shows the data-link dialog, which writes the chosen connection string back into pcon
			// through the object reference.
			DataSources.PromptEdit(ref pCon);
			//弹出更改连接对话框
			this.txtFile.Text=pcon.ConnectionString;			

			//连接数据库
			openFileDialog1.Filter="Access数据库|*.mdb|所有文件|*.*";
			//关闭原连接
			if (oCon.State==System.Data.ConnectionState.Open)
				oCon.Close();
			//设置连接
			oCon.ConnectionString=this.txtFile.Text;
			// The old connection was closed first because a connection string cannot be changed
			// while open; if Open fails, listTable is skipped and the old tree stays.
			try
			{
				oCon.Open();
				//列出表
				listTable();
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}			
		}

		//连接串
		private string GetConString(string strDBName)
		{
			return "provider=Microsoft.Jet.OLEDB.4.0;data source=" + strDBName;
		}

		//列出表名
		private void listTable()
		{
			// Guards against listing before a successful Open.
			if (oCon.State!=System.Data.ConnectionState.Open)
				MessageBox.Show("请先打开数据库");
			else 
			{
				
				//生成主键视图
				DataTable KeysTable = oCon.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Primary_Keys, null);
				// With no restrictions the Primary_Keys rowset covers every table, so this one
				// view serves all the column lookups below.
				viewPrimaryKey=KeysTable.DefaultView;
				
				//清空原树
				treeView1.Nodes.Clear();				
				// Every table node hangs under this single untagged root.
				TreeNode tableNode=treeView1.Nodes.Add("表");	//生成根节点

				//列出表
				DataTable oSchemaTable = oCon.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, 
					new object[] { null, null, null, "table" });
				if (oSchemaTable!=null)
				{
					//列出表中每行数据
					foreach(DataRow Row in oSchemaTable.Rows)
					{					
						
						// Index 2 is TABLE_NAME in the Tables schema rowset, whose fourth
						// restriction above filters on TABLE_TYPE.
						string tbName=Row[2].ToString();	//表名
						TreeNode oNode = tableNode.Nodes.Add(tbName);	//生成表节点
						//生成表描述
						oNode.Tag=new TableInfo(tbName);
					
						//取得某表的列描述信息.
						DataTable tColSchema=oCon.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns,new object[]{null,null,tbName});
						//迭代列
						DataView tColSchemaView=tColSchema.DefaultView;
						//使用位置排序
						tColSchemaView.Sort="ORDINAL_POSITION asc";
						// The view is sorted by ORDINAL_POSITION, so the tree's column nodes
						// follow the table's column order rather than the rowset's order.
						for(int i=0;i<tColSchemaView.Count;i++)						
						{
							DataRow tRow=tColSchemaView[i].Row;
							//生成行信息
							ColumnInfo colInfo=getColumnObject(tRow);
				
							TreeNode sc = new TreeNode();
							sc.Tag=colInfo;	//列描述信息							
							// Text comes from ColumnInfo.ToString, e.g. "Name [WChar(50)][PK]" for
							// a 50-character key column.
							sc.Text=colInfo.ToString();							
							oNode.Nodes.Add(sc);
						}
						}
				}
			}
		}

		/// <summary>
		/// 取得列信息
		/// </summary>
		/// <param name="pRow">DataRow</param>
		/// <returns>ColumnInfo对象</returns>
		private ColumnInfo getColumnObject(DataRow pRow)
		{
			// DATA_TYPE is unboxed straight into OleDbType; setting DataType also picks the C#
			// type that CodeManage later uses.
			ColumnInfo obj=new ColumnInfo(pRow["COLUMN_NAME"].ToString());
			obj.DataType=(System.Data.OleDb.OleDbType)pRow["DATA_TYPE"];	//数据类型
			obj.TableName=pRow["TABLE_NAME"].ToString();		//所在表名
			
			//长度
			if (pRow["CHARACTER_MAXIMUM_LENGTH"]!= System.DBNull.Value)
			{
				// Non-text columns report DBNull here, so their MaxLength keeps the -1 set by the
				// ColumnInfo constructor.
				obj.MaxLength=Convert.ToInt32(pRow["CHARACTER_MAXIMUM_LENGTH"]);				
			}

			//是否允许为空
			obj.AllowDBNull=(bool) pRow["IS_NULLABLE"];
			//是否是主键			
			obj.IsPrimaryKey=isPrimaryKey(obj.TableName,obj.ColumnName);

			return obj;
		}
		/// <summary>
		/// 是否是主键
		/// </summary>
		/// <param name="colTable">表名</param>
		/// <param name="colColumn">列名</param>
		/// <returns></returns>
		private bool isPrimaryKey(string colTable,string colColumn)
		{
			// Requires listTable to have set viewPrimaryKey. Single quotes are doubled for the
			// filter expression, e.g. a table named A'B becomes 'A''B'. A null name filters on an
			// empty string.
			viewPrimaryKey.RowFilter=string.Format("TABLE_NAME='{0}' and COLUMN_NAME='{1}'",
				(colTable ?? "").Replace("'","''"),(colColumn ?? "").Replace("'","''")) ;
						
			// Any matching row marks the column as a key, so each column of a composite key is
			// flagged.
			if (viewPrimaryKey.Count>0) 
				return true;
			else
				return false;
		}

		private string GetTypeName(object objType,int pLen)
		{
			string temp="";
			System.Data.OleDb.OleDbType nType=(System.Data.OleDb.OleDbType)objType;
			switch(nType)
			{
				case System.Data.OleDb.OleDbType.WChar:
					temp=string.Format("WChar({0})",pLen);
					break;
				default:
					temp=nType.ToString();
					break;
			}

			return temp;
		}

		private void treeView1_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//迭代子节点。
			foreach (TreeNode node in e.Node.Nodes)
			{
				// Setting Checked raises AfterCheck again for each child, so the change cascades
				// through the whole subtree.
				node.Checked=e.Node.Checked;
			}
		}
	}
}//end namespace
