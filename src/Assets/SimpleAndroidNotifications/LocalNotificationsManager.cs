/*
 * Holds the settings for one scheduled notification: its Id, delay, texts, icons and the sound,
 * vibration and light switches, plus the fixed set of small icon choices.
 */
using System.Xml.Serialization;

using UnityEngine;

using Assets.SimpleAndroidNotifications;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public System.TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        /// <summary>
        /// Sound, vibration and light all default to on, so a new instance enables all three unless
        /// a caller clears them.
        /// </summary>
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
    }

    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
