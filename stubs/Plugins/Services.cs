// Stand-ins for the outside services that the scenes hold (gameplay recording, video ads, the
// multiplayer service, rewarded videos, the installed-app check): not rebuilt, each prints what
// it is asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RecordingGamePlay : MonoBehaviour
{
    public void EndGameRecord() { print("Recording: game record ended"); }
    public void PlayLastGame() { print("Recording: playing the last game"); }
    public void ItsNotBraggingIfItsTrue() { print("Recording: sharing the replay"); }
}

public class ShowVideo : MonoBehaviour
{
    public void ShowAd() { print("Video ad shown"); }
}

public class MultiplayerService : MonoBehaviour
{
    public void PostScore(uint score) { print("Multiplayer: score " + score + " posted"); }
    public void LaunchDashbord() { print("Multiplayer: dashboard opened"); }
}

/// <summary>Plays a rewarded video, then calls back into the game as the scene names.</summary>
public class RewardedVideo : MonoBehaviour
{
    public float videoSeconds = 2;
    public string rewardObject;
    public string rewardMessage;

    public IEnumerator ShowRewardedAd()
    {
        print("Rewarded video playing");
        yield return new WaitForSeconds(videoSeconds);
        print("Rewarded video watched");
        GameObject.Find(rewardObject).SendMessage(rewardMessage);
    }
}

/// <summary>Answers Installed or NotInstalled to its own object from the device's packages.</summary>
public class InstalledAppChecker : MonoBehaviour
{
    // The packages that the device reports as installed (a comma list in INSTALLED_PACKAGES).
    public static List<string> installedPackages = (Environment.GetEnvironmentVariable("INSTALLED_PACKAGES") ?? "")
        .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();

    public string packageName;

    public void IsInstalledCheck()
    {
        print("App check: " + packageName);
        gameObject.SendMessage(installedPackages.Contains(packageName) ? "Installed" : "NotInstalled");
    }
}
