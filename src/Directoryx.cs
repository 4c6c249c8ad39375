/*
 * Copies a directory tree and deletes a directory along with all its files and subfolders. Copy
 * wraps both paths in DirectoryInfo and hands them to CopyAll, which creates the target if
 * missing, copies this level's files, then recurses into each subdirectory.
 */
using System.IO;
using System;

public class Directoryx {
	
	public static void Copy(string sourceDirectory, string targetDirectory) {
		
       DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
       DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

       CopyAll(diSource, diTarget);

		
	}
	
	public static void Delete(string directory) {
	
		DirectoryInfo di = new DirectoryInfo(directory);
		di.Delete(true);
		
	}
	
	static void CopyAll(DirectoryInfo source, DirectoryInfo target) {
	    if (Directory.Exists(target.FullName) == false) {
	        Directory.CreateDirectory(target.FullName);
	    }
	
	    foreach (FileInfo fi in source.GetFiles()) {
	        Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
	        // Overwrite is true, so a same-named file already in the target is replaced.
	        fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
	    }
	
	    foreach (DirectoryInfo diSourceSubDir in source.GetDirectories()) {
	    	// CreateSubdirectory yields the matching target folder to recurse into.
	    	DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
	    	CopyAll(diSourceSubDir, nextTargetSubDir);
	    }
	}
	
	
	
}
