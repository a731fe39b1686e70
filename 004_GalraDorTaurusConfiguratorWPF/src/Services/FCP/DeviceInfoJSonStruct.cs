/*
 * Holds a tree of nodes, each with loops, each with addresses that carry a zone, and every
 * constructor starts its child set empty so the collections are not null after plain construction.
 * None of the classes overrides Equals, so each HashSet compares entries by reference and two
 * entries with the same number can both be stored.
 */
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public class DeviceInfoJSonStruct
    {
        public HashSet<Node> Node { get; set; }

        public DeviceInfoJSonStruct()
        {
            Node = new HashSet<Node>();
        }

        /// <summary>
        /// Scans the set linearly and returns the first node whose number matches, or null when
        /// none does.
        /// </summary>
        public Node GetNodeByNumber(int nodeNumb)
        {
            foreach (Node node in Node)
            {
                if (node.NodeNumber == nodeNumb) return node;
            }
            return null;
        }
    }

    public class Node
    {
        public int NodeNumber { get; set; }

        public HashSet<Loop> Loop { get; set; }

        public Node()
        {
            Loop = new HashSet<Loop>();
        }

        public Loop GetLoopByNumber(int loopNumb)
        {
            foreach (Loop loop in Loop)
            {
                if (loop.LoopNumber == loopNumb) return loop;
            }
            return null;
        }
    }

    public class Loop
    {
        public int LoopNumber { get; set; }

        public HashSet<Address> Addresses {  get; set; }

        public Loop()
        {
            Addresses = new HashSet<Address>();
        }
    }

    public class Address
    {
        public int AddressNumber { get; set; }

        public int Zone { get; set; }

        public Address()
        {

        }
    }
}
