/*
 * Enums and delegate types used with the Pathfinding library for graphs, path states, heuristics,
 * logging and threading, declared in the global namespace.
 */
using UnityEngine;
using Pathfinding;

public enum ConnectionType {
	Connection,
	ModifyNode,
}

public enum GraphDebugMode {
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags,
}

public enum GraphUpdateThreading {
	UnityThread,
	SeparateThread,
	SeparateAndUnityInit,
}

public enum Heuristic {
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None,
}

public enum PathCompleteState {
	NotCalculated,
	Error,
	Complete,
	Partial,
}

public enum PathLog {
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors,
}

public enum PathState {
	Created,
	PathQueue,
	Processing,
	ReturnQueue,
	Returned,
}

/// <summary>
/// Both automatic modes are negative, so they never clash with the literal thread counts 0 to 8.
/// </summary>
public enum ThreadCount {
	AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8,
}

/// <summary>
/// These delegates take Pathfinding types. The first maps a path and a position to waypoints; the
/// others are callbacks for a node, a graph, a finished path, a scan and scan progress.
/// </summary>
public delegate Vector3[] GetNextTargetDelegate(Path p, Vector3 currentPosition);
public delegate void NodeDelegate(GraphNode node);
public delegate void OnGraphDelegate(NavGraph graph);
public delegate void OnPathDelegate(Path p);
public delegate void OnScanDelegate(AstarPath script);
public delegate void OnScanStatus(Progress progress);
