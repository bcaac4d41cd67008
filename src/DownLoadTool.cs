/*
 * Downloads a file into persistentDataPath/DownLoadApk and reports its local path. If that file is
 * already there, it is reused instead of downloaded again. The file name is the URL's last path
 * segment before the final dot, followed by the suffix argument, with the extension from
 * GetSuffix. Before each download, LoadFile empties and recreates the folder, so files from
 * earlier downloads are removed.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class DownLoadTool : UnityDoDesSingle<DownLoadTool>
{

    //本地存储路径
    public static string persistentPath => Application.persistentDataPath;


    public void LoadFile(string url, string _suffix = "", Action<string> endAction = null, Action<float> proAction = null)
    {
        if (!String.IsNullOrEmpty(url + _suffix))
        {
            /*
             *如果本地persistentPath 路径存在文件就拿本地的文件，没有的话就从网上得到后保存到本地
             */
            var path = GetSavePath(url + _suffix, _suffix);
            // A download starts only when the target file is missing; otherwise endAction gets the
            // existing path at once.
            if (!File.Exists(path))
            {
                //创建文件夹
                CreatePath(Path.Combine(persistentPath, "DownLoadApk"));
                //下载
                StartCoroutine(DownLoadFileByUnityWebRequest(url, _suffix, endAction, proAction));
            }
            else
            {
                if (endAction != null)
                {
                    endAction(GetSavePath(url + _suffix, _suffix));
                }
            }
        }
        else
        {
            Debug.LogError("WebUtils error: url is null!");
        }
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    IEnumerator DownLoadFileByUnityWebRequest(string url, string _suffix = "", Action<string> callback = null, Action<float> proAction = null)
    {
        using WWW uwr = new WWW(url);
        while (!uwr.isDone)
        {
            // Progress is reported once per frame while the request runs.
            proAction?.Invoke(uwr.progress);
            yield return null;
        }

        yield return uwr;
        // On an error the coroutine ends without calling callback.
        if (!string.IsNullOrEmpty(uwr.error))
        {
            yield break;
        }
        Debug.Log(uwr.bytes.Length);
        // Bytes are written only for URLs starting with "http", but callback receives the save
        // path in either case.
        if (url.Substring(0, 4) == "http")
        {
            Debug.Log(GetSavePath(url + _suffix, ""));
            SaveAssets(GetSavePath(url + _suffix, _suffix), uwr.bytes);
        }
        callback?.Invoke(GetSavePath(url + _suffix, _suffix));
    }

    public static void SaveAssets(string path, byte[] bytes)
    {
        FileStream fs = new FileStream(path, FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }

    /// <summary>
    /// 返回文件本地的存储路径
    /// </summary>
    public static string GetSavePath(string url, string version = "")
    {
        string format = GetSuffix(url);
        string fileName = "{0}{1}." + format;
        // With url "files/game.apk" and suffix "2", this gives
        // persistentDataPath/DownLoadApk/game2.apk.
        return Path.Combine(Path.Combine(persistentPath, "DownLoadApk"), String.Format(fileName, GetFileName(url), version));
    }

    public static string GetFileName(string url)
    {
        // Takes the second-to-last dot-separated piece, then its last '/' segment:
        // "files/dir/game.apk" gives "files/dir/game", then "game".
        string[] str = url.Split('.')[url.Split('.').Length - 2].Split('/');
        return str[str.Length - 1];
    }

    /// <summary>
    /// 存在则清空后重新创建文件夹
    /// </summary>
    static void CreatePath(string path)
    {
        if (Directory.Exists(path))
        {
            var d = Directory.GetFiles(path);
            foreach (var item in d)
            {
                File.Delete(item);
            }
            Directory.Delete(path);
        }
        Directory.CreateDirectory(path);
    }

    #region 获取文件名后缀
    public static string GetSuffix(string url)
    {
        string[] str = url.Split('.');
        string result = str[str.Length - 1];
        return "apk";
    }
    #endregion
}
