/*
 * Finds least-cost routes over a fixed-size undirected weighted graph of numbered nodes. Clear
 * must run before ConnectNodes, because Clear creates the adjacency array. ComputeFromAllToTarget
 * spreads costs out from one target using a FIFO queue and re-queues a node whenever its cost
 * drops. For each node it records the neighbour one step nearer the target, and
 * GetShortestPathFrom follows those records.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFindingDijkstra
{
    public int status = 0;
    int maxNodes;
    /// <summary>
    /// There is one list per node, left null until the node gets an edge. Each entry holds a
    /// neighbour and the edge weight, and a negative weight marks the edge as disabled.
    /// </summary>
    List<NodeDistance>[] graph;

    float[] computeDistances;
    int[] computePrev;
    int targetNode = -1;

    public PathFindingDijkstra(int nodes)
    {
        this.maxNodes = nodes;
    }

    public void Clear()
    {
        if (graph == null)
        {
            graph = new List<NodeDistance>[maxNodes];
        }else{

            for (int i = 0; i < graph.Length; i++)
            {
                if (graph[i] != null)
                {
                    for (int j = 0; j < graph[i].Count; j++)
                    {
                        // On later calls every edge is kept but its weight is set to -1, which
                        // disables it until ConnectNodes sets a weight again; NodeDistance is a
                        // class, so this changes the stored entry itself.
                        graph[i][j].distance = -1;   
                    }
                }
            }
        }       
    }

    public void ConnectNodes(int node1, int node2, float distance)
    {
        if (node1 >= maxNodes || node1 < 0){
            Debug.LogError("Node1: " + node1 + " out of range [0," + maxNodes + "]");
            return;
        }
  
        if (node2 >= maxNodes || node2 < 0)
        {
            Debug.LogError("Node2: " + node2 + " out of range [0," + maxNodes + "]");
            return;
        }

        if (graph[node1] == null)
        {
            graph[node1] = new List<NodeDistance>();
        }

        if (graph[node2] == null)
        {
            graph[node2] = new List<NodeDistance>();
        }

        for (int i = 0; i < graph[node1].Count; i++)
        {
            if (graph[node1][i].node == node2)
            {
                // new edge is less efficient that existing edge
                if (graph[node1][i].distance >= 0 && distance >= graph[node1][i].distance)
                {
                    break;
                }
           
                // Both directions are updated so the two lists stay symmetric, and an edge
                // disabled by Clear takes the new weight here.
                graph[node1][i].distance = distance;
                graph[node2].Find((a) => a.node == node1).distance = distance;
                return;
            }
           
        }
        graph[node1].Add(new NodeDistance(node2, distance));
        graph[node2].Add(new NodeDistance(node1, distance));
    }


    public void ComputeFromAllToTarget(int nodeNumber, float limit)
    {
        targetNode = nodeNumber;
        if (computeDistances == null)
        {
            computeDistances = new float[maxNodes];
        }
        if (computePrev == null)
        {
            computePrev = new int[maxNodes];
        }

        // -1 marks a node as unreached in the distances and as having no predecessor in prev.
        for (int i = 0; i < maxNodes; i++)
        {
            computeDistances[i] = -1;
            computePrev[i] = -1;
        }

        Queue<NodeDistance> queue = new Queue<NodeDistance>();
        computeDistances[targetNode] = 0;
        queue.Enqueue(new NodeDistance(targetNode, computeDistances[targetNode]));

        while (queue.Count > 0)
        {
            NodeDistance node = queue.Dequeue();
            if (graph[node.node] == null)
            {
                Country c = World.instance.countries[node.node];
                string id = "NULL";
                if (c != null)
                {
                    id = c.id;
                }
                Debug.LogError("Graph is null at node: " + node.node + "  = " + id + " are we initialised?");
                continue;
            }
            for (int i = 0; i < graph[node.node].Count; i++)
            {
                NodeDistance nodeAdjacent = graph[node.node][i];
                // Skips edges disabled by Clear.
                if (nodeAdjacent.distance < 0){
                    continue;
                }

                // Uses the node's current best cost rather than the cost stored in the queue
                // entry. Example: with target 0 and edges 0-1 weight 5, 1-2 weight 3 and 0-2
                // weight 10, node 2 first gets 10 via 0, then 8 via 1 with prev 1.
                float dist = computeDistances[node.node] + nodeAdjacent.distance;
                if (computeDistances[nodeAdjacent.node] < 0
                    || dist < computeDistances[nodeAdjacent.node])
                {
                    // A limit of zero or less means no limit. Otherwise nodes costing more than
                    // the limit stay at -1, so with limit 7, node 2 in the example above is never
                    // reached.
                    if (dist <= limit || limit <= 0){
                        computeDistances[nodeAdjacent.node] = dist;
                        computePrev[nodeAdjacent.node] = node.node;
                        queue.Enqueue(new NodeDistance(nodeAdjacent.node, dist));
                    }
                }
            }
        }
    }

    public List<NodeDistance> GetShortestPathFrom(int from)
    {
        List<NodeDistance> path = new List<NodeDistance>();
        // ComputeFromAllToTarget must have run first. The list runs from the start node to the
        // target, each entry carrying that node's cost to the target, and passing the target
        // itself gives a single entry.
        path.Add(new NodeDistance(from, computeDistances[from]));
        int next = from;
        int counter = 0;
        while (next != targetNode)
        {
            next = computePrev[next];
            if (next == -1)
            {
                return null;
            }
            // Caps the walk at 101 hops and returns null beyond that.
            if (counter++ > 100)
            {
                Debug.LogError("Somehow took 100 paces on path");
                return null;
            }
            path.Add(new NodeDistance(next, computeDistances[next]));
        }
        return path;
    }

    /// <summary>
    /// Serves both as an edge (neighbour and weight) and as a node paired with its accumulated
    /// cost.
    /// </summary>
    public class NodeDistance
    {
        public int node;
        public float distance;

        public NodeDistance(int node, float distance)
        {
            this.node = node;
            this.distance = distance;
        }

    }
}
