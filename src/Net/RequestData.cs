/*
 * Collects form fields by name and renders them as one name=value string joined with ampersands,
 * handed out either as a URL query or as UTF-8 bytes for a request body.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Com.Obdalio.Net
{
    public class RequestData
    {
        Dictionary<string, string> _requestData;
        string _urlParameters;

        public RequestData()
        {
            _requestData = new Dictionary<string,string>();
        }

        /// <summary>
        /// Re-adding a name replaces its old value, and the whole string is rebuilt from the
        /// dictionary on each call, escaping values but not names.
        /// </summary>
        public void AddField (string name, string value) {
            _requestData[name] = value;
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, string> kv in _requestData)
            {
                items.Add(kv.Key + "=" + WWW.EscapeURL(kv.Value));
            }
            _urlParameters = string.Join("&", items.ToArray());
        }

        public void AddField (string name, int value) {
            AddField(name, value.ToString());
        }

        public byte[] GetBytes () {
            var bytes = Encoding.UTF8.GetBytes(_urlParameters);
            return bytes;
        }

        public string GetUrlParameters()
        {
            // With no fields added yet, this yields just the question mark.
            return "?" + _urlParameters;
        }
    }
}
