// Stand-in of the ad object GMHZ_Show: the game sends it ShowNow, and it only prints that.
using System;
using UnityEngine;

public class AdShow : MonoBehaviour
{
    void ShowNow() { Console.WriteLine("ShowNow"); }
}
