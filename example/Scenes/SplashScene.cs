// SplashScene (build index 0), as its scene file would hold it: the object tagged "gameData"
// with DataScript and its progress bar, percent text and loading text.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

public static class SplashScene
{
    public static void Build()
    {
        GameObject cam = Make("Main Camera", null, "MainCamera");
        cam.Add<Camera>().orthographicSize = 10f;
        cam.transform.position = new Vector3(0f, 0f, -10f);

        GameObject canvas = Make("Canvas");
        GameObject bar = Make("ProgressBar", canvas.transform);
        Image fill = bar.Add<Image>();
        fill.fillAmount = 0f;
        Text percent = Label("ProgressText", canvas.transform, "0%");
        TextMeshProUGUI loading = Tmp("LoadingText", canvas.transform, "Loading");

        GameObject holder = Make("GameData", null, "gameData");
        DataScript data = holder.Add<DataScript>();
        data.progressBarImg = fill;
        data.progresstxt = percent;
        data.loadingtxt = loading;
        data.RU_Font = Font("RU_Font");
        data.KO_Font = Font("KO_Font");
        data.JA_Font = Font("JA_Font");
        data.ZH_TW_Font = Font("ZH_TW_Font");
        data.ZH_Font = Font("ZH_Font");
        data.ListOfDailyRewards = new List<int> { 50, 100, 150, 200, 300, 500 };
        // The quest pool DailyChest draws from until a finished set sets it again.
        data.numberOfQuest = 10;
        // As many slots as the scripts index: characters 0-37, weapons 0-38 (36 to 38 are the
        // loot and ribbon weapons); the first character and weapon come unlocked.
        data.CharactersUnlocked = Enumerable.Range(0, 38).Select(i => i == 0).ToList();
        data.WeaponUnlocked = Enumerable.Range(0, 39).Select(i => i == 0).ToList();
    }

    static TMP_FontAsset Font(string role) => new TMP_FontAsset { name = role };
}
