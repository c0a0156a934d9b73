/*
 * Carries one local notification command and applies it through Native, where the numeric type
 * chooses whether to schedule a notification, cancel one by id or cancel every pending one.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// ローカル通知モデル
    /// </summary>
    public class LocalNotificationModel : BaseModel
    {
        [System.Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int t;
            public string tt;
            public string b;
            public string u;
            public int a;

            public int Id { get { return this.i; } }
            public int Type { get { return this.t; } }
            public string Title { get { return this.tt; } }
            public string Body { get { return this.b; } }
            public string Url { get { return this.u; } }
            public int AfterSeconds { get { return this.a; } }

            public void ApplyNotification()
            {
                // Type is cast without checks, so a value other than 1, 2 or 3 matches no case and
                // the call does nothing.
                switch ((LocalNotificatioType)this.Type)
                {
                    case LocalNotificatioType.Register:
                        // Schedules with the id, title and body, delayed by AfterSeconds, and
                        // Remove passes the same Id field, so matching ids link a Register to a
                        // later Remove.
                        Native.RegisterLocalNotification(this.Id, this.Title, this.Body, this.AfterSeconds, null);
                        break;
                    case LocalNotificatioType.Remove:
                        Native.CancelLocalNotification(this.Id);
                        break;
                    case LocalNotificatioType.AllRemove:
                        Native.CancelAllLocalNotification();
                        break;
                }
            }
        }

        public Param result;

        public enum LocalNotificatioType
        {
            Register = 1,
            Remove = 2,
            AllRemove = 3
        }
    }
}
