/*
 * Reads four CSV tables from StreamingAssets/Csv as raw text in init, keyed by table name. getData
 * then turns one table into IReader rows keyed by the integer in each row's first column. init
 * must run before getData.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class LoadStaticData
{
    Dictionary<string, string> csvDict;

    public void init()
    {
        csvDict = new Dictionary<string, string>();
        readCSV("Weaponlist", "Weaponlist");
        readCSV("Songlist", "Songlist");    
        readCSV("Musicshootlevel", "Musicshootlevel");
        readCSV("Passtoexpgold", "Passtoexpgold");
    }
    //加载本地文本数据
    private string LoadTextData(string url)
    {
        WWW data = new WWW(url);

        // Busy-waits on the request, which blocks the calling thread until the file text is
        // available.
        while (!data.isDone) { }

        return data.text;

    }

    private void readCSV(string url, string name)
    {
        url = Application.streamingAssetsPath + "/Csv" +"/"+ url + ".csv";
        UnityEngine.Debug.Log(url);
        string dataText = LoadTextData(url);
        UnityEngine.Debug.Log(dataText);
        csvDict.Add(name, dataText);
    }

    public void getData<T>(Dictionary<int, T> dict,string csvName) where T : IReader, new()
    {
        string data = csvDict[csvName];
        data = data.Replace("\n", "");
        // After newlines are stripped, rows are split on carriage returns. Row 0 is skipped, and
        // row 1 holds the labels, where the text before any '|' names the field. Data starts at
        // row 2, and the final piece is ignored.
        string[] lineArr = data.Split("\r"[0]);
        
        string[] labelArr = lineArr[1].Split(',');

        Stopwatch sw = new Stopwatch();   //新建时钟
        sw.Start();                                                
        for (int i = 2; i < lineArr.Length-1; i++)//line
        {
            string[] itemArr = lineArr[i].Split(',');

            T readData = new T();

            for (int j = 0; j < labelArr.Length; j++)//item
            {
                string label = labelArr[j].Split('|')[0];
                readData[label] = itemArr[j];
            }
            dict.Add(int.Parse(itemArr[0]), readData);
        }
        sw.Stop();
        UnityEngine.Debug.Log((string.Format("Function CostTime：{0} ms", sw.ElapsedMilliseconds)));
    }
    
}
