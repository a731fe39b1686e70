/*
 * Subclasses describe the target platform, while the shared method describes the running Windows
 * from the registry. It reads ProductName and, when the major version is 10, appends a translated
 * version and build suffix from the Services catalog. The class also declares the RtlGetVersion
 * interop signature and its version structure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32;

namespace GalraDor.TaurusConfigurator.Services
{
	public abstract class PlatformInfoServiceBase : IPlatformInfoService
	{
		public abstract string GetTargetNameAndVersion();

		/// <summary>
		/// Fields mirror the native structure in order, as C# structs marshal sequentially by
		/// default; CSDVersion is an inline 128-character buffer, so reordering or resizing fields
		/// would shift every later value.
		/// </summary>
		internal struct OSVERSIONINFOEX
		{
			internal int OSVersionInfoSize;
			internal int MajorVersion;
			internal int MinorVersion;
			internal int BuildNumber;
			internal int PlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			internal string CSDVersion;
			internal ushort ServicePackMajor;
			internal ushort ServicePackMinor;
			internal short SuiteMask;
			internal byte ProductType;
			internal byte Reserved;
		}

		/// <summary>
		/// Retrieves detailed operating system version information.
		/// </summary>
		/// <param name="versionInfo">
		/// Pointer to an OSVERSIONINFO data structure that a function populates 
		/// with the operating system version information.
		/// </param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, call GetLastError for more information.
		/// </returns>
		/// <remarks>
		/// In Windows 8.1 and Windows Server 2012 R2, the behavior of this API is altered by 
		/// the application's manifest.
		/// </remarks>
		/// <msdn-id>dn719963</msdn-id>	
		/// <unmanaged-short-name>RtlGetVersion</unmanaged-short-name>
		[DllImport("ntdll.dll", CharSet=CharSet.Unicode, SetLastError = true)]
		[SecurityCritical]
		internal static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);

		public string GetCurrentNameAndVersion()
		{
			StringBuilder sb=new StringBuilder();

			// The folder "SOFTWARE\Microsoft\Windows NT\CurrentVersion" on a 64-bit OS contains the actual subfolders,
			// when running in a 32-bit process
			RegistryKey platformKey;
			// Only a 32-bit process on a 64-bit system would otherwise get the redirected 32-bit
			// view, so the 64-bit view is forced just there.
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
				platformKey=RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
			else
				platformKey=RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
			using (platformKey)
			using (RegistryKey ntKey=platformKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false))
			{
				string productName=(string)ntKey.GetValue("ProductName");
				sb.Append(productName);

				object o=ntKey.GetValue("CurrentMajorVersionNumber");
				// Convert.ToInt32 turns a missing value (null) into 0, and then only the product name
				// is returned.
				int major=Convert.ToInt32(o);
				if (major==10)
				{
					string releaseId=(string)ntKey.GetValue("ReleaseId");
					o=ntKey.GetValue("CurrentBuildNumber");
					int build=Convert.ToInt32(o);
					// With ReleaseId "R" and build 12345 this appends ", Version R (OS Build 12345)";
					// translations must keep both placeholders.
					sb.Append(GettextHelper.Catalog.GetString(", Version {0} (OS Build {1})", releaseId, build));
				}

				return sb.ToString();
			}
		}
	}
}
