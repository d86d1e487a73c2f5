/*
 * Defines the wire shapes for live comments: an outgoing packet serialized to JSON for the post
 * request, and an incoming entry filled key by key from the poll reply's JsonData. Incoming name
 * and text are unescaped and the avatar URL is URL-decoded, so display code gets plain strings. A
 * small string extension wraps Regex.Unescape for that.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System;
using System.Text;

namespace RallaLia.Danmaku
{
    public class DanmakuSendData
    {
        public string mwid;
        public string sid;
        public string title;
        public string nickname;
        public string avatar;
        public string comments;

        public DanmakuSendData()
        {

        }

        public override string ToString()
        {
            // Only non-empty fields are added, so unset ones are absent from the JSON; a packet
            // with just sid and comments yields a two-key object.
            var hashTable = new Hashtable();
            packData(hashTable, "mwid", mwid);
            packData(hashTable, "sid", sid);
            packData(hashTable, "title", title);
            packData(hashTable, "nickname", nickname);
            packData(hashTable, "avatar", avatar);
            packData(hashTable, "comments", comments);
            return JsonMapper.ToJson(hashTable);
        }

        void packData(Hashtable hashTable, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                hashTable.Add(key, value);
            }
        }

        void packData(Hashtable hashTable, string key, int value)
        {
            if (value > 0)
            {
                hashTable.Add(key, value);
            }
        }
    }

    public static class MyExtension
    {
        public static string Unescape(this string utf8String)
        {
            return System.Text.RegularExpressions.Regex.Unescape(utf8String ?? "");
        }
    }

    public class DanmakuReceiveData
    {
        public bool isGag;
        public string sid;
        public string mwid;
        public string nickname;
        public string avatar;
        public long time;
        public string color;
        public int praiseTimes;

        public string comments;

        public DanmakuReceiveData()
        {

        }

        public void Setup(JsonData jsonData)
        {
            // Reset so a reused object is not left flagged; other fields keep old values unless
            // the JSON carries their key.
            isGag = false;
            foreach (string key in jsonData.Keys)
            {
                unpackData(jsonData[key], key);
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("isGag = {0}, sid = {1}, mwid: {2}, nickname: {3}, avatar: {4}, time: {5}, color: {6}, praiseTimes: {7}, comments: {8}", isGag, sid, mwid, nickname, avatar, time, color, praiseTimes, comments);
            return builder.ToString();
        }

        /// <summary>
        /// Unknown keys are ignored. Every value but praiseTimes is read as a JSON string, so time
        /// and isGag arrive as text and are converted here.
        /// </summary>
        void unpackData(JsonData jsonData, string key)
        {
            if (key == null)
                return;
            switch (key)
            {
                case "isGag":
                    // Only the exact string "1" marks the comment as gagged.
                    isGag = ((string)jsonData).CompareTo("1") == 0;
                    break;
                case "sid":
                    sid = (string)jsonData;
                    break;
                case "mwid":
                    mwid = (string)jsonData;
                    break;
                case "nickname":
                    nickname = ((string)jsonData).Unescape();
                    break;
                case "avatar":
                    avatar = WWW.UnEscapeURL((string)jsonData);
                    break;
                case "time":
                    time = long.Parse((string)jsonData);
                    break;
                case "color":
                    color = (string)jsonData;
                    break;
                case "praiseTimes":
                    praiseTimes = (int)jsonData;
                    break;
                case "comments":
                    comments = ((string)jsonData).Unescape();
                    break;
            }
        }
    }
}
