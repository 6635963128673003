using System;
using System.Runtime.InteropServices;

public class HardwareProfile{

public static string DetermineHardwareProfile(){ //same string on every call and run on this machine
	// Any change in these values makes Start treat this as a new device.
	return Md5.Md5Sum(Environment.MachineName + "|" + Environment.ProcessorCount + "|" + RuntimeInformation.OSArchitecture + "|" + Environment.OSVersion);
}
}
