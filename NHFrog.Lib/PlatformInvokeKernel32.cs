/*
 * Exposes the Windows GetDriveType call and the value it returns for a fixed drive.
 */
namespace NHFrog.Lib
{
	using System.Runtime.InteropServices;	//DllImport

	public class PlatformInvokeKernel32
	{
		public PlatformInvokeKernel32()
		{
		}
		public const int DRIVE_FIXED = 3;
		[DllImport("KERNEL32", EntryPoint = "GetDriveType", CharSet = CharSet.Auto)]
		public static extern int GetDriveType(string lpRootPathName);
	}
}
