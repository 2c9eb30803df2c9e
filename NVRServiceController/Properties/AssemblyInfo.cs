using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("NVR Service Controller")]
[assembly: AssemblyProduct("NVRServiceController")]
[assembly: ComVisible(false)]
[assembly: Guid("9ffa6ddd-8937-48f2-89e9-97d6c6cd6a0f")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
