/*
 * Holds one message between users: the ids, sender name, body and creation time, with properties
 * that decode the body and format the elapsed time.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    public class MessageModel : BaseModel
    {
        [System.Serializable]
        public class Param : BaseParam
        {
            public ulong id;
            public int uId;
            public int tuId;
            public string un;
            public string b;
            public string cat;

            public ulong Id { get { return this.id; } }
            public int UserId { get { return this.uId; } }
            public int ToUserId { get { return this.tuId; } }
            public string UserName { get { return this.un; } }
            /// <summary>
            /// Decodes b on every read, while the stored field keeps the raw text.
            /// </summary>
            public string Body { get { return this.b.DecodeHtmlSpecialChars(); } }
            public DateTime CreatedAt
            {
                get
                {
                    // Parses the cat string again on each read, and FormatElapsedTime reads
                    // CreatedAt, so it parses each time too.
                    var createdAt = DateTime.Now;
                    DateTime.TryParse(this.cat, out createdAt);
                    return createdAt;
                }
            }
            public string FormatElapsedTime { get { return BaseParam.ConvertElapsedTimeFormat(CreatedAt); } }
        }

        public Param result;
    }
}
