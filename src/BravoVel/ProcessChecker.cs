/*
 * Snapshots every running process, wraps each readable one in a Proc with its name, id and handle,
 * and returns the first whose name contains the given text, or null if none does.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace BravoVel
{
public class Proc
{
	public string name;
	public int pid;
	public Process process;
}

public static class ProcessChecker 
{
	public static Proc CheckIfProcessIsRunning(string processName) 
	{
		Process[] prov = Process.GetProcesses();
		var providers = new List<Proc>();
		for (int i = 0; i < prov.Length; ++i) 
		{
			// A process whose name or id cannot be read is skipped.
			try 
			{
				providers.Add(new Proc() { name = prov[i].ProcessName, pid = prov[i].Id, process = prov[i] } );
			} 
			catch {}
		}
		return providers.FirstOrDefault(p => p.name.Contains(processName));			
	}
}
}
