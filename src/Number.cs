/// <summary>
/// Holds one ad platform's rotation settings: a reward cap, a window length, a name key and an id.
/// Its count lives in the AdModel of the AdManager singleton, picked by the name key, and every
/// write to it saves that model.
/// </summary>
public class Number
{
    public int currNum
    {
        get {
            switch (this.ToString())
            {
                case "CsjNumber": return UnityDoDesSingle<AdManager>.Get.AdModel.csjNum;
                case "YlbNumber": return UnityDoDesSingle<AdManager>.Get.AdModel.ylbNum;
                case "YlhNumber": return UnityDoDesSingle<AdManager>.Get.AdModel.ylhNum;
                case "KsNumber": return UnityDoDesSingle<AdManager>.Get.AdModel.ksNum;
                case "SigMobNumber": return UnityDoDesSingle<AdManager>.Get.AdModel.sigmobNum;
            }
            // An unknown name key reads as -1, and a write to it only triggers a save.
            return -1;
                } set {
            switch (this.ToString())
            {
                case "CsjNumber":
                    UnityDoDesSingle<AdManager>.Get.AdModel.csjNum = value;
                    break;
                case "YlbNumber":
                    UnityDoDesSingle<AdManager>.Get.AdModel.ylbNum = value;
                    break;
                case "YlhNumber":
                    UnityDoDesSingle<AdManager>.Get.AdModel.ylhNum = value;
                    break;
                case "KsNumber":
                    UnityDoDesSingle<AdManager>.Get.AdModel.ksNum = value;
                    break;
                case "SigMobNumber":
                    UnityDoDesSingle<AdManager>.Get.AdModel.sigmobNum = value;
                    break;
            }
            UnityDoDesSingle<AdManager>.Get.Save();
        } }
    public int targetNum;
    /// <summary>
    /// Window in seconds, used unless SetMaxTime changes it.
    /// </summary>
    public int maxTime = 3600;
    string name;
    int AdId;
    
    public Number(int targetNum,string name,int AdId)
    {
        this.targetNum = targetNum;
        this.name = name;
        this.AdId = AdId;
    }

    /// <summary>
    /// Returns the name key, which every platform switch matches against.
    /// </summary>
    public override string ToString()
    {
        return name;
    }

    public int ToId()
    {
        return AdId;
    }

}
