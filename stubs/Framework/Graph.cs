// A stand-in for the host's framework (Firaxis.Framework.Graph and Granny): the graph interfaces
// that the plug-in calls, plain node and nub classes, and a loader of graph files (.fsmxml). Their
// root names its DefaultState node when the graph is a state graph; each child is a Node or an
// Animation (Name, Asset, EventCode), holding Socket elements of nubs: Check and Set (Option) or
// <Nub NubType="Separator"/>.
using System;
using System.Collections.Generic;
using System.Xml;
using Firaxis.Framework.Granny;
using Firaxis.Framework.Granny.Flow.Nodes;
using Firaxis.Framework.Granny.State.Nubs;

namespace Firaxis.Framework.Graph
{
    public enum NubType
    {
        Input,
        Output,
        Separator,
    }

    public interface IGraphNub
    {
        NubType NubType { get; }
    }

    public interface IGraphSocket
    {
        List<IGraphNub> Nubs { get; }
    }

    public interface IGraphNode
    {
        List<IGraphSocket> Sockets { get; }
    }

    public interface IGraph
    {
        List<IGraphNode> Nodes { get; }
    }

    public interface IStateGraph : IGraph
    {
        IGraphNode DefaultState { get; }
    }

    public class GraphNub : IGraphNub
    {
        public NubType NubType { get; set; }

        public override string ToString()
        {
            return "    " + NubType;
        }
    }

    public class GraphSocket : IGraphSocket
    {
        public GraphSocket()
        {
            Nubs = new List<IGraphNub>();
        }

        public List<IGraphNub> Nubs { get; private set; }
    }

    public class FlowGraph : IGraph
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>
        {
            { "Node", typeof(GrannyStateNode) }, { "Animation", typeof(GrannyFlowNodeAnimation) },
            { "Nub", typeof(GraphNub) }, { "Check", typeof(FFSMConditionCheckPathOption) }, { "Set", typeof(FFSMConditionEventSetPathOption) },
        };

        public FlowGraph()
        {
            Nodes = new List<IGraphNode>();
        }

        public List<IGraphNode> Nodes { get; private set; }

        public static IGraph Load(string path)
        {
            return XmlDoc.Load(path, root =>
            {
                string defaultState = root.GetAttribute("DefaultState");
                FlowGraph graph = defaultState == "" ? new FlowGraph() : new StateGraph();
                foreach (XmlElement element in XmlDoc.Elements(root))
                {
                    IGraphNode node = (IGraphNode)XmlDoc.Create(element, s_types);
                    foreach (XmlElement socketElement in XmlDoc.Elements(element))
                    {
                        GraphSocket socket = new GraphSocket();
                        foreach (XmlElement nub in XmlDoc.Elements(socketElement))
                        {
                            socket.Nubs.Add((IGraphNub)XmlDoc.Create(nub, s_types));
                        }
                        node.Sockets.Add(socket);
                    }
                    graph.Nodes.Add(node);
                }
                if (graph is StateGraph)
                {
                    ((StateGraph)graph).DefaultState = graph.Nodes.Find(node => node.ToString() == defaultState);
                }
                return graph;
            });
        }
    }

    public class StateGraph : FlowGraph, IStateGraph
    {
        public IGraphNode DefaultState { get; set; }
    }
}

namespace Firaxis.Framework.Granny
{
    public interface IGrannyStateNode : Graph.IGraphNode
    {
        string Asset { get; }
    }

    public class GrannyStateNode : IGrannyStateNode
    {
        public GrannyStateNode()
        {
            Asset = "";
            Sockets = new List<Graph.IGraphSocket>();
        }

        public string Name { get; set; }
        public string Asset { get; set; }
        public List<Graph.IGraphSocket> Sockets { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace Firaxis.Framework.Granny.Flow.Nodes
{
    public class GrannyFlowNodeAnimation : GrannyStateNode
    {
        public int EventCode { get; set; }
    }
}

namespace Firaxis.Framework.Granny.State
{
    public enum PathOption
    {
        None,
        EvalAction,
    }
}

namespace Firaxis.Framework.Granny.State.Nubs
{
    public class PathOptionNub : Graph.GraphNub
    {
        private readonly string m_verb;

        protected PathOptionNub(Graph.NubType type, string verb)
        {
            NubType = type;
            m_verb = verb;
        }

        public PathOption Option { get; set; }

        public override string ToString()
        {
            return base.ToString() + " " + m_verb + " " + Option;
        }
    }

    public class FFSMConditionCheckPathOption : PathOptionNub
    {
        public FFSMConditionCheckPathOption() : base(Graph.NubType.Input, "compare")
        {
        }
    }

    public class FFSMConditionEventSetPathOption : PathOptionNub
    {
        public FFSMConditionEventSetPathOption() : base(Graph.NubType.Output, "set")
        {
        }
    }
}
