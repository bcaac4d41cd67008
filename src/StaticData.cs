/*
 * Holds the parsed static tables in a single shared instance. Start creates it once with a
 * LoadStaticData whose init has already loaded the CSV text, then fills each dictionary through
 * getData. Later calls to Start are ignored, so the first reader passed in is the one used.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticData
{
    LoadStaticData readCsv;
    public static StaticData Ins;
    
    public Dictionary<int, WeaponlistDataAuto> WeaponlistDate;
    public Dictionary<int, SonglistDataAuto> SonglistData;
    public Dictionary<int, MusicshootlevelDataAuto> MusicshootlevelData;
    public Dictionary<int, PasstoexpgoldDataAuto> PasstoexpgoldData;

    public static void Start(LoadStaticData read)
    {
        if(Ins == null)
        {
            Ins = new StaticData();
            Ins.readCsv = read;

            Ins.init();
        }

    }

    public void init()
    {   
        SonglistData = new Dictionary<int, SonglistDataAuto>();
        readCsv.getData(SonglistData, "Songlist");
        WeaponlistDate=new Dictionary<int, WeaponlistDataAuto>();
        readCsv.getData(WeaponlistDate, "Weaponlist");
        MusicshootlevelData = new Dictionary<int, MusicshootlevelDataAuto>();
        readCsv.getData(MusicshootlevelData, "Musicshootlevel");
        PasstoexpgoldData = new Dictionary<int, PasstoexpgoldDataAuto>();
        readCsv.getData(PasstoexpgoldData, "Passtoexpgold");
    }
    
}
