/*
 * Wraps a level name in a generator whose enumeration yields UnityEngine.WWW objects, built on
 * Boo's GenericGenerator base type. Enumerating the generator passes the stored name to a new
 * ParseLevelDataEnumerator, so each enumeration starts with its own state instead of sharing one
 * cursor. The enumerator holds its working values as fields rather than locals, so they live as
 * long as the enumerator object. These values include an XmlDocument, a WWW request, node cursors
 * and indices, and slots for way points, buildings, decor, bonuses and cinematic events.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml;

public partial class Loader : MonoBehaviour {
    [System.Serializable]
    internal sealed partial class ParseLevelDataGenerator : Boo.Lang.GenericGenerator<UnityEngine.WWW> {
        /// <summary>
        /// Kept so that every call to GetEnumerator can hand the same name to a fresh enumerator.
        /// </summary>
        internal string levelName;

        /// <summary>
        /// Only stores the name; nothing is requested or read until the generator is enumerated.
        /// </summary>
        public ParseLevelDataGenerator(string levelName) {
            this.levelName = levelName;
        }

        /// <summary>
        /// Each call builds a new enumerator from the stored name, so two enumerations run
        /// independently; the enumerator receives only the name, not a reference to this generator.
        /// </summary>
        public override IEnumerator<WWW> GetEnumerator() {
            return new Loader.ParseLevelDataGenerator.ParseLevelDataEnumerator(this.levelName);
        }

        [Serializable]
        internal sealed partial class ParseLevelDataEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator {
            internal XmlDocument doc;
            internal string file;
            internal string root;
            /// <summary>
            /// Typed as WWW, the same type the generator yields.
            /// </summary>
            internal WWW check;
            internal int err;
            internal bool isError;
            /// <summary>
            /// Cursor state for walking XmlNode collections: a current node, a running index and an
            /// IEnumerator over the nodes, kept together so a walk's position is held by the
            /// enumerator object.
            /// </summary>
            internal XmlNode node;
            internal int nodeIndex;
            internal XmlNode node2;
            internal IEnumerator nodeEnumerator;
            internal bool ss;
            internal Dictionary<int, int[]> bombers;
            internal WayPoint wayPoint;
            internal WayPoint[] wayPoints;
            internal int wayPointIndex;
            internal int[] arr;
            /// <summary>
            /// A second, separate set of node cursors, each with its own index, count and
            /// enumerator, so they do not overwrite the first set.
            /// </summary>
            internal XmlNode node3;
            internal int node3Index;
            internal int node3Count;
            internal XmlNode node4;
            internal int node4Index;
            internal IEnumerator node3Enumerator;
            internal IEnumerator node4Enumerator;
            internal WayPoint linkedWayPoint;
            internal int linkedWayPointIndex;
            internal Building building;
            /// <summary>
            /// From here each typed object field is mostly paired with a string field holding a
            /// name for it; the two altar types share altarName and otherAltarName, and a few
            /// entries such as goldLeaf and morph have no name field.
            /// </summary>
            internal XmlNode comp1;
            internal int compIndex;
            internal ItemGoldLeaf goldLeaf;
            internal int goldLeafIndex;
            internal CEMorph morph;
            internal BlockerMonster monster;
            internal string monsterName;
            internal BlockerBigMonster bigMonster;
            internal string bigMonsterName;
            internal BlockerBulkSticks bulkSticks;
            internal string bulkSticksName;
            internal BlockerBridge bridge;
            internal string bridgeName;
            internal NeutralTower tower;
            internal string towerName;
            internal NeutralDirtyMeadow dirtyMeadow;
            internal string dirtyMeadowName;
            internal NeutralSewer sewer;
            internal string sewerName;
            internal BlockerBigBridge bigBridge;
            internal string bigBridgeName;
            internal ItemAltarCrystall altarCrystall;
            internal string altarCrystallName;
            internal NeutralMine mine;
            internal string mineName;
            internal NeutralFactory factory;
            internal string factoryName;
            internal NeutralTwistedRoots twistedRoots;
            internal string twistedRootsName;
            internal NeutralAnimal animal;
            internal string animalName;
            internal Color animalColor;
            internal NeutralHuman human;
            internal string humanName;
            internal NeutralJungleAltar jungleAltar;
            internal NeutralTrollAltar trollAltar;
            internal string altarName;
            internal string otherAltarName;
            internal ItemZeppelinVint zeppelinVint;
            internal string zeppelinVintName;
            internal NeutralLoza loza;
            internal string lozaName;
            internal NeutralStone stone;
            internal string stoneName;
            internal NeutralTreeAntHand treeAntHand;
            internal string treeAntHandName;
            internal IEnumerator wpsEnumerator;
            internal Decor decor;
            internal XmlNode comp5;
            /// <summary>
            /// Color32 stores channels as bytes, unlike the float-based Color used for animalColor.
            /// </summary>
            internal Color32 decorColor;
            internal DecorComplex decorComplex;
            internal string[] decorParts;
            internal string decorPart;
            internal IEnumerator drEnumerator;
            internal XmlNode el;
            internal XmlNode ma;
            /// <summary>
            /// Bonus state pairs a BonusController.BonusType with a name, an index and its own
            /// enumerator.
            /// </summary>
            internal BonusController.BonusType bonusType;
            internal string bonusName;
            internal IEnumerator bonusEnumerator;
            internal int bonusIndex;
            internal XmlNode mb;
            /// <summary>
            /// Cinematic state gets separate enumerators for nodes, events and child nodes, so
            /// nested walks do not share a position.
            /// </summary>
            internal IEnumerator cineNodeEnumerator;
            internal XmlNode cine;
            internal Cinemation cinemation;
            internal XmlNode cineNode;
            internal CinemaEvent cinemaEvent;
            internal cinemaTypes cinemaType;
            internal string cineValue;
            internal string[] cineParts;
            internal string cineText;
            internal string cineText2;
            internal IEnumerator cinesEnumerator;
            internal IEnumerator cineChildEnumerator;
            internal tk2dTextMesh textMesh;
            internal int textIndex;
            /// <summary>
            /// WayPoint array and string array, each with its own index, and a length field for the
            /// first.
            /// </summary>
            internal WayPoint[] list;
            internal int listIndex;
            internal int listLength;
            internal string[] list2;
            internal int list2Index;
            /// <summary>
            /// Six numbered pairs, each a float time next to a Vector3 position.
            /// </summary>
            internal float time1;
            internal Vector3 position1;
            internal float time2;
            internal Vector3 position2;
            internal float time3;
            internal Vector3 position3;
            internal float time4;
            internal Vector3 position4;
            internal float time5;
            internal Vector3 position5;
            internal float time6;
            internal Vector3 position6;
            internal IEnumerator rotateEnumerator;
            internal string levelName;

            /// <summary>
            /// Receives the name from GetEnumerator; every other field starts at its default (null,
            /// zero or false).
            /// </summary>
            public ParseLevelDataEnumerator(string levelName) {
                this.levelName = levelName;
            }
        }
    }
}
