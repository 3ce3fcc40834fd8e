/*
 * Spacer row that only wraps its prefab and reads nothing from its XML node.
 */
using System.Xml;
using UnityEngine;

namespace InterfaceClass
{
    public class GameEmpty1 : GameItem
    {
        public GameEmpty1(GameObject gameObject) : base(gameObject)
        {
        }

        public override void setElements(XmlNode node)
        {

        }
    }
}
