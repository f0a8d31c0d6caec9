// 替身(stand-in): Windows 的 OLE DB 数据链接对话框 MSDASC.DataLinksClass(COM)。
// 这台机器没有 COM; PromptEdit 弹出一个只有连接串文本框的模态对话框。
namespace MSDASC
{
	using System.Windows.Forms;

	/// <summary>
	/// 数据链接对象
	/// </summary>
	public class DataLinksClass
	{
		/// <summary>
		/// 编辑连接的连接串
		/// </summary>
		/// <param name="pADOConnection">ADODB.ConnectionClass连接对象</param>
		/// <returns>确定为true, 取消为false(连接不变)</returns>
		public bool PromptEdit(ref object pADOConnection)
		{
			ADODB.ConnectionClass connection=(ADODB.ConnectionClass)pADOConnection;
			using (Form dialog=new Form())
			{
				// Unlike the Windows Data Link Properties dialog, with its provider and connection
				// tabs, this stub offers one text box and keeps the typed string unchecked.
				TextBox txtConnectionString=new TextBox();
				txtConnectionString.Name="txtConnectionString";
				txtConnectionString.Location=new System.Drawing.Point(8, 8);
				txtConnectionString.Size=new System.Drawing.Size(456, 21);
				txtConnectionString.Text=connection.ConnectionString;

				Button btnOK=new Button();
				btnOK.Name="btnOK";
				btnOK.Text="确定";
				btnOK.Location=new System.Drawing.Point(304, 40);
				btnOK.DialogResult=DialogResult.OK;

				Button btnCancel=new Button();
				btnCancel.Name="btnCancel";
				btnCancel.Text="取消";
				btnCancel.Location=new System.Drawing.Point(384, 40);
				btnCancel.DialogResult=DialogResult.Cancel;

				dialog.Text="数据链接属性";
				dialog.ClientSize=new System.Drawing.Size(472, 72);
				dialog.FormBorderStyle=FormBorderStyle.FixedDialog;
				dialog.Controls.AddRange(new Control[] {txtConnectionString, btnOK, btnCancel});
				dialog.AcceptButton=btnOK;
				dialog.CancelButton=btnCancel;

				if (dialog.ShowDialog()!=DialogResult.OK)
					return false;
				connection.ConnectionString=txtConnectionString.Text;
				return true;
			}
		}
	}
}
