/*
 * Reads a JSON array of T. JsonUtility reads only objects, so the array is wrapped as the Items
 * field of one first.
 */
using System;
using UnityEngine;

namespace Proyecto26
{
    public static class JsonParser
    {
        [Serializable]
        private class ItemsWrapper<T>
        {
            public T[] Items;
        }

        public static T[] ParseJson<T>(string json)
        {
            return JsonUtility.FromJson<ItemsWrapper<T>>("{\"Items\":" + json + "}").Items;
        }
    }
}
