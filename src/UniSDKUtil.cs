using System.IO;
using UnityEngine;

/// <summary>
/// Records one-time events as keys in a text file under persistentDataPath, one key per line, and
/// sends an SDK event through an Android Java class. When EFun_Event is asked to check first, the
/// event is sent only if its key has not been recorded yet.
/// </summary>
class UniSDKUtil
{
 	const string FLAG_FILE_NAME = "flag.txt";
 	/// <summary>
 	/// Returns false when the key is already in the file or when any exception occurs. Otherwise it
 	/// returns true, after appending the key if bAddIfNotExist is set. For example, with a file
 	/// holding "a" and "b": key "b" gives false; key "c" gives true and appends "c"; key "c" with
 	/// bAddIfNotExist false gives true and leaves the file unchanged.
 	/// </summary>
 	public static bool CheckFirstTrack(string key, bool bAddIfNotExist = true)
 	{
 	    string firstFilePath = Application.persistentDataPath + "//" + FLAG_FILE_NAME;
 	
 	    try
 	    {
 	        StreamWriter sw = null;
 	        if (File.Exists(firstFilePath))
 	        {
 	            StreamReader sr = File.OpenText(firstFilePath);
 	            string info;
 	            while ((info = sr.ReadLine()) != null)
 	            {
 	                if (info == key)
 	                {
 	                    sr.Close();
						sr.Dispose();
 	                    return false;
 	                }
 	            }
                sr.Close();
                sr.Dispose();
 	            if (!bAddIfNotExist)
 	            {
 	                return true;
 	            }
               
 			    sw = File.AppendText(firstFilePath);
 				UnityEngine.Debug.LogWarning("Append File");
 	        }
 	        else
 	        {
 	            if (!bAddIfNotExist)
 	            {
 	                return true;
 	            }
               
 			    // There is no flag file yet, so a new one is created and starts with this key.
 			    sw = File.CreateText(firstFilePath);
				UnityEngine.Debug.LogWarning("Create File");
 	        }
 	        sw.WriteLine(key);
 			sw.Close();
 		    sw.Dispose();
 	    }
 	    catch(System.Exception)
 	    {
 	        return false;
 	    }
 	 
 	    return true;
 	}
	 //current level , SDK event
	 public static void EFun_Event(string level,string sdkevent,bool checkFirst)
    {
    	 if (checkFirst)
         {
             if(!CheckFirstTrack(sdkevent))
             	return;
         }
		 
    	 // Any exception from creating or calling the Java class is swallowed, so a failed send is
    	 // silent.
    	 try
    	 {
             using(AndroidJavaClass jc = new AndroidJavaClass("com.velvadex.unisdk.EFunSDK"))
             {
                 jc.CallStatic("SendSDKEvent", level,sdkevent);
             }
         }
    	 catch
    	 {}
    }
	 
}
