// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// An ordinary Android phone.
	public sealed class SystemInfo
	{
		static string s_DeviceId;

		public static string deviceModel { get { return "Android Stand-in Phone"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string deviceType { get { return "Handheld"; } }
		/// <summary>
		/// Read once from the GAME_DEVICE_ID environment variable and then kept; when that is unset
		/// or empty, one fixed identifier is used, so every run reports the same device, unlike
		/// Unity, which reports the device's own.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_DeviceId == null)
				{
					string env = System.Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
					s_DeviceId = string.IsNullOrEmpty(env) ? "0123456789abcdef0123456789abcdef" : env;
				}
				return s_DeviceId;
			}
		}
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
		public static string graphicsDeviceVendor { get { return "Stand-in"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int maxTextureSize { get { return 4096; } }
		public static string npotSupport { get { return "Full"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		/// <summary>
		/// The host machine's processor count, not a phone's.
		/// </summary>
		public static int processorCount { get { return System.Environment.ProcessorCount; } }
		public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
		public static int supportedRenderTargetCount { get { return 1; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return true; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsShadows { get { return false; } }
		public static int supportsStencil { get { return 1; } }
		public static bool supportsVertexPrograms { get { return true; } }
		public static bool supportsVibration { get { return true; } }
		public static int systemMemorySize { get { return 2048; } }
	}
}
