/*
 * Serializable data classes with no logic: a Card holds two strings, five byte-array slots per
 * side, tags and an integer id, and a Pack groups Cards under a name and description.
 */
using System;
using System.Collections.Generic;

namespace sharedLib
{
    [Serializable]
    public class Card
    {
        public string soal { get; set; }
        public string javab { get; set; }

        /// <summary>
        /// The byte-array slots have no initializer, so any slot that is never set stays null.
        /// </summary>
        public byte[] soalAx { get; set; }
        public byte[] soalAx2 { get; set; }
        public byte[] soalAx3 { get; set; }
        public byte[] soalAx4 { get; set; }
        public byte[] soalAx5 { get; set; }

        public byte[] javabAx { get; set; }
        public byte[] javabAx2 { get; set; }
        public byte[] javabAx3 { get; set; }
        public byte[] javabAx4 { get; set; }
        public byte[] javabAx5 { get; set; }

        public string[] tags { get; set; }

        public int uniqId { get; set; }
    } 

    [Serializable]
    public class Pack
    {
        public Pack()
        {
            // Starting with an empty list lets callers add cards at once; the public setter can
            // still make it null later.
            Cards = new List<Card>();
            isNokte = false;
        } 
        public string name { get; set; }
        public List<Card> Cards { get; set; }
        public string description { get; set; }
        public int autoId { get; set; }
        public bool isNokte { get; set; }
    }
}
