// The phone: starts the app on the Android stand-in, prints what happens, then reads one command a line.
using System;
using Android.Host;

var tablet = Array.IndexOf(args, "--tablet") >= 0;
var dataIndex = Array.IndexOf(args, "--data");
var data = dataIndex >= 0 && dataIndex + 1 < args.Length ? args[dataIndex + 1] : "device-data";

Device.Printed += Console.WriteLine;
Console.WriteLine($"device: {(tablet ? "tablet 1600x2560" : "phone 1080x1920")}, data in {System.IO.Path.GetFullPath(data)}");
Commands.Start(data, tablet);
string line;
while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
