/*
 * Analytics helpers: LogEvent writes all of its fields to the Unity log but sends only the id as
 * an app event, and RecordClickTime stores the current local time for each package.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace GameCenter.Util
{
    public static class ClickHelper
    {
        public enum ClickType
        {
            Splash
        }

        public static void LogEvent(string id, ClickType type = ClickType.Splash, string packageName = null, string label = null, string place = null)
        {
            Debug.Log("GameCenter event " + id + " type=" + type + " package=" + packageName + " label=" + label + " place=" + place);
            Facebook.Unity.FB.LogAppEvent(id);
        }

        public static void RecordClickTime(string packageName)
        {
            // For example, package com.x is stored under gc_click_time_com.x, with the time
            // written in invariant culture.
            PlayerPrefs.SetString("gc_click_time_" + packageName, DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }
    }
}
