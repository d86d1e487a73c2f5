/*
 * Buffers comments and releases them one at a time for display. Comments posted by this client sit
 * in a self list that drains first. Polled comments are filtered into a staging list, the older
 * backlog is trimmed so old plus new fits maxNotifyPerRequest, and the new ones are appended.
 * PumpMessage removes the front of the chosen list and passes it, with a self flag, to
 * OnNotifyDelegate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace RallaLia.Danmaku
{
    public class DanmakuQueue
    {
        public Action<DanmakuReceiveData, bool> OnNotifyDelegate;

        float pumpInterval;
        int maxNotifyPerRequest;
        string mwid;
        float interval;

        List<DanmakuReceiveData> historySelfMessages;
        List<DanmakuReceiveData> historyOtherMessages;
        List<DanmakuReceiveData> historyWithoutSelfMessages;

        public DanmakuQueue()
        {
            initialize();
        }

        public void Configuration(string mwid, float interval, float pumpInterval)
        {
            this.mwid = mwid;
            this.interval = interval;
            this.pumpInterval = pumpInterval;
            // Caps the comments kept per poll so they can be shown within one poll period at one
            // per pump; interval 10 and pumpInterval 1 give 10, while 5 and 2 truncate to 2.
            maxNotifyPerRequest = (int)(interval / pumpInterval);
        }

        public void Purge()
        {
            historySelfMessages.Clear();
            historyOtherMessages.Clear();
            historyWithoutSelfMessages.Clear();
        }

        public void AddMessage(DanmakuReceiveData message)
        {
            historySelfMessages.Add(message);
        }

        public void AddMessage(List<DanmakuReceiveData> messages)
        {
            filtOutSelfMessage(messages);
            keepOldOtherMessages();
            appendNewOtherMessages();
        }

        public void PumpMessage()
        {
            if (historySelfMessages.Count > 0)
            {
                pumpMessageFromContainer(historySelfMessages, true);
                return;
            }
            if (historyOtherMessages.Count > 0)
            {
                pumpMessageFromContainer(historyOtherMessages, false);
                return;
            }
        }

        void initialize()
        {
            historySelfMessages = new List<DanmakuReceiveData>();
            historyOtherMessages = new List<DanmakuReceiveData>();
            historyWithoutSelfMessages = new List<DanmakuReceiveData>();
            interval = 10.0f;
            pumpInterval = 1.0f;
            maxNotifyPerRequest = 10;
        }

        void pumpMessageFromContainer(List<DanmakuReceiveData> container, bool fromSelf)
        {
            DanmakuReceiveData message = container[0];
            container.RemoveAt(0);
            if (OnNotifyDelegate != null)
                OnNotifyDelegate(message, fromSelf);
        }

        void filtOutSelfMessage(List<DanmakuReceiveData> messages)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                DanmakuReceiveData message = messages[i];
                // Keeps comments with text from other senders, in server order, and stops once the
                // staging list reaches the cap.
                if ((message.mwid.CompareTo(mwid) != 0) && !string.IsNullOrEmpty(message.comments))
                {
                    historyWithoutSelfMessages.Add(message);
                    if (historyWithoutSelfMessages.Count >= maxNotifyPerRequest)
                        break;
                }
            }
        }

        void keepOldOtherMessages()
        {
            // With a cap of 10, 4 staged and 8 in the backlog, freeSpace is 6 and beRemoved 2, so
            // backlog indexes 6 and 7 go and the oldest six stay ahead of the new four.
            int freeSpace = maxNotifyPerRequest - historyWithoutSelfMessages.Count;
            int beRemoved = historyOtherMessages.Count - freeSpace;
            if (beRemoved > 0)
            {
                int startIndex = historyOtherMessages.Count - beRemoved;
                for (int i = 0; i < beRemoved; i++)
                {
                    // Removing at the same index works because each removal shifts the next entry
                    // into it.
                    historyOtherMessages.RemoveAt(startIndex);
                }
            }
        }

        void appendNewOtherMessages()
        {
            if (historyWithoutSelfMessages.Count > 0)
            {
                for (int index = 0; index < historyWithoutSelfMessages.Count; index++)
                {
                    historyOtherMessages.Add(historyWithoutSelfMessages[index]);
                }
                historyWithoutSelfMessages.Clear();
            }
        }
    }
}
