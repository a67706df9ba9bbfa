/*
 * Holds plain splash-screen data: each Splash has a picture name, a time and a clickable value,
 * and SplashesList groups them. The parameterless constructors and public setters let a serializer
 * fill them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Splash
    {
        public Splash() {}
        public string pic { get; set; }
        public int time { get; set; }
        public int clickable { get; set; }
    }
    public class SplashesList
    {
        public SplashesList() {}
        public List<Splash> splashes { get; set; }
    }
}
