/*
 * Lists the twelve gods used to key god powers, level requirements and lock events.
 */
using System;

[Serializable]
public enum God {
	Aphrodite,
	Apollo,
	Ares,
	Artemis,
	Athena,
	Demeter,
	Dionysus,
	Hades,
	Hephaestus,
	Hermes,
	Poseidon,
	Zeus
}
