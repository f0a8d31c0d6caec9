// 替身(stand-in): Windows 的 ADO 连接对象 ADODB.ConnectionClass(COM)。
// 这台机器没有 COM, 也没有提供它的包; 这里只有窗体用到的 ConnectionString。
namespace ADODB
{
	/// <summary>
	/// 连接对象, 只保存连接串
	/// </summary>
	public class ConnectionClass
	{
		private string mConnectionString="";	//连接串

		/// <summary>
		/// 连接串
		/// </summary>
		public string ConnectionString
		{
			get {return mConnectionString;}
			set {mConnectionString=value;}
		}
	}
}
