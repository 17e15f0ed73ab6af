/*
 * Builds the fixed catalogue of 36 drone base parts and stores it in the static allDroneBases
 * array, one DronePart per slot, with each slot's partIndex equal to its array position. Every
 * entry has the same in-game placement, scale, menu coordinates and footboard offset. They differ
 * in their collider point lists, footboard width, image paths and purchase state. Slots 0 to 15
 * start bought as default parts priced at 1000 points. Slots 16 to 35 start unbought, priced at
 * 200 points. The method keeps no other state and reads nothing, so its result depends only on
 * these literals.
 */
using UnityEngine;

public static partial class DroneData
{
	/// <summary>
	/// Takes no input and returns nothing; its only effect is to assign a freshly built array to
	/// allDroneBases. Calling it again drops every instance from the previous call, so any isBought
	/// flag changed on those instances is lost. Code that reads allDroneBases sees these entries
	/// only after this method has run. The entries are written in index order, but none depends on
	/// another, so the order of the assignments does not affect the result.
	/// </summary>
	private static void InitDroneBases()
	{
		// The length is fixed at 36, and the highest index assigned below is 35. Adding a base
		// means raising this size and appending a slot whose partIndex matches its position.
		// Writing to index 36 without resizing throws IndexOutOfRangeException. A slot that is
		// allocated but never assigned keeps the default value of DronePart.
		allDroneBases = new DronePart[36];
		// Slot 0 has two four-point lists. The first lies on the positive-x side (x from about
		// 0.74 to 0.89) and the second mirrors it on the negative side. Each y value lies between
		// -0.18 and -0.53. Its footboard width of 3.17 is the smallest value used in the
		// catalogue, and sixteen of the 36 slots share it. The image paths embed the index, giving
		// droneBase_0 and smallBase_0.
		allDroneBases[0] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(0.7542606f, -0.1831776f),
					new Vector2(0.7434855f, -0.53337f),
					new Vector2(0.8943376f, -0.5279824f),
					new Vector2(0.851237f, -0.1831776f)
				},
				new Vector2[4]
				{
					new Vector2(-0.786586f, -0.1831776f),
					new Vector2(-0.8620121f, -0.1885651f),
					new Vector2(-0.88895f, -0.53337f),
					new Vector2(-0.7380979f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 0,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_0",
			smallImagePath = "Drones/SmallBases/smallBase_0"
		};
		// Slot 1 has the most detailed outline among the default parts. Its positive-x list holds
		// 13 points and its negative-x list holds 11. Both lists reach up to y -0.09697636, higher
		// than slot 0's -0.1831776. Apart from the collider lists, the index and the image paths,
		// every field matches slot 0.
		allDroneBases[1] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[13]
				{
					new Vector2(0.6518967f, -0.1239142f),
					new Vector2(0.5926334f, -0.09697636f),
					new Vector2(0.571083f, -0.09697636f),
					new Vector2(0.5441452f, -0.1131391f),
					new Vector2(0.5441452f, -0.1293018f),
					new Vector2(0.5549203f, -0.1508521f),
					new Vector2(0.7003849f, -0.2639912f),
					new Vector2(0.7758109f, -0.4094558f),
					new Vector2(0.7327103f, -0.5010446f),
					new Vector2(0.7488731f, -0.53337f),
					new Vector2(0.8835624f, -0.53337f),
					new Vector2(0.8943376f, -0.5279824f),
					new Vector2(0.8943376f, -0.5064321f)
				},
				new Vector2[11]
				{
					new Vector2(-0.53337f, -0.140077f),
					new Vector2(-0.53337f, -0.1239142f),
					new Vector2(-0.5387576f, -0.1131391f),
					new Vector2(-0.571083f, -0.09697636f),
					new Vector2(-0.6303464f, -0.1077515f),
					new Vector2(-0.88895f, -0.4902694f),
					new Vector2(-0.88895f, -0.5225949f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.7273228f, -0.5279824f),
					new Vector2(-0.7650357f, -0.4310061f),
					new Vector2(-0.7165476f, -0.2963167f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 1,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_1",
			smallImagePath = "Drones/SmallBases/smallBase_1"
		};
		// Slot 2 holds exactly the same eight points as slot 0, but its two lists come in the
		// opposite order: the negative-x list is first and the positive-x list second. Code that
		// depends on list order, rather than on the set of points, will see these two slots as
		// different, even though their outlines cover the same coordinates.
		allDroneBases[2] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(-0.786586f, -0.1831776f),
					new Vector2(-0.8620121f, -0.1885651f),
					new Vector2(-0.88895f, -0.53337f),
					new Vector2(-0.7380979f, -0.53337f)
				},
				new Vector2[4]
				{
					new Vector2(0.7542606f, -0.1831776f),
					new Vector2(0.7434855f, -0.53337f),
					new Vector2(0.8943376f, -0.5279824f),
					new Vector2(0.851237f, -0.1831776f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 2,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_2",
			smallImagePath = "Drones/SmallBases/smallBase_2"
		};
		// Slot 3 lists its negative-x side first (6 points) and its positive-x side second (7
		// points). Its outer points reach x -0.926663 on the left and 0.926663 on the right. That
		// makes it symmetric at the extremes, although the interior points differ. Its footboard
		// width stays at 3.17.
		allDroneBases[3] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[6]
				{
					new Vector2(-0.8081364f, -0.4256185f),
					new Vector2(-0.7650357f, -0.1562397f),
					new Vector2(-0.8620121f, -0.1454646f),
					new Vector2(-0.926663f, -0.5279824f),
					new Vector2(-0.7650357f, -0.5279824f),
					new Vector2(-0.7488731f, -0.4525564f)
				},
				new Vector2[7]
				{
					new Vector2(0.8404619f, -0.1454646f),
					new Vector2(0.7919737f, -0.1454646f),
					new Vector2(0.8135239f, -0.3986806f),
					new Vector2(0.7542606f, -0.4417812f),
					new Vector2(0.7704234f, -0.5279824f),
					new Vector2(0.9212755f, -0.5279824f),
					new Vector2(0.926663f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 3,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_3",
			smallImagePath = "Drones/SmallBases/smallBase_3"
		};
		// Slot 4 has a 7-point negative-x list and a 6-point positive-x list. Their inner edges
		// sit at x ±0.4741067, closer to the centre than the lists of slots 0 to 3. Its top edge
		// is at y -0.09697636. Slot 7 later reuses the first three points of this negative-x list
		// unchanged.
		allDroneBases[4] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(-0.4741067f, -0.1454646f),
					new Vector2(-0.4741067f, -0.09697636f),
					new Vector2(-0.6141837f, -0.09697636f),
					new Vector2(-0.88895f, -0.4848818f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.6626718f, -0.5279824f),
					new Vector2(-0.6896097f, -0.3609676f)
				},
				new Vector2[6]
				{
					new Vector2(0.5872458f, -0.09697636f),
					new Vector2(0.4741067f, -0.1023639f),
					new Vector2(0.4741067f, -0.1454646f),
					new Vector2(0.6896097f, -0.53337f),
					new Vector2(0.8835624f, -0.53337f),
					new Vector2(0.8943376f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 4,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_4",
			smallImagePath = "Drones/SmallBases/smallBase_4"
		};
		// Slot 5's lists (5 points on the negative-x side, 6 on the positive-x side) rise to y
		// -0.02693788. Only slot 8 matches that height; every other slot's points stay lower. The
		// lowest points remain near y -0.53337, so the vertical span here is about 0.51, the
		// largest among the first eight slots.
		allDroneBases[5] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[5]
				{
					new Vector2(-0.6680594f, -0.02693788f),
					new Vector2(-0.6949973f, -0.02693788f),
					new Vector2(-0.7165476f, -0.04848818f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.6626718f, -0.5279824f)
				},
				new Vector2[6]
				{
					new Vector2(0.7165476f, -0.04848818f),
					new Vector2(0.6788346f, -0.02693788f),
					new Vector2(0.6465091f, -0.05387576f),
					new Vector2(0.673447f, -0.5225949f),
					new Vector2(0.6842221f, -0.53337f),
					new Vector2(0.88895f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 5,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_5",
			smallImagePath = "Drones/SmallBases/smallBase_5"
		};
		// Slot 6 has two six-point lists, with the positive-x side first. Each list has a straight
		// vertical inner edge: the positive list runs from (0.6680594, -0.1616273) to (0.6680594,
		// -0.53337), and the negative list runs at x -0.673447. Its other scalar fields match slot
		// 0's.
		allDroneBases[6] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[6]
				{
					new Vector2(0.7273228f, -0.1508521f),
					new Vector2(0.6680594f, -0.1616273f),
					new Vector2(0.6680594f, -0.53337f),
					new Vector2(0.8081364f, -0.5118197f),
					new Vector2(0.8296867f, -0.53337f),
					new Vector2(0.88895f, -0.5279824f)
				},
				new Vector2[6]
				{
					new Vector2(-0.673447f, -0.53337f),
					new Vector2(-0.673447f, -0.1616273f),
					new Vector2(-0.7327103f, -0.1508521f),
					new Vector2(-0.8943376f, -0.5279824f),
					new Vector2(-0.8350742f, -0.53337f),
					new Vector2(-0.8135239f, -0.5064321f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 6,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_6",
			smallImagePath = "Drones/SmallBases/smallBase_6"
		};
		// Slot 7 starts its 9-point negative-x list with the same three points as slot 4's
		// negative-x list. Its 7-point positive-x list shares only its first point, (0.5872458,
		// -0.09697636), with slot 4. After that the two outlines diverge. Slot 7 adds an inner
		// notch around y -0.45 on both sides.
		allDroneBases[7] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[9]
				{
					new Vector2(-0.4741067f, -0.1454646f),
					new Vector2(-0.4741067f, -0.09697636f),
					new Vector2(-0.6141837f, -0.09697636f),
					new Vector2(-0.8620121f, -0.4471688f),
					new Vector2(-0.8620121f, -0.495657f),
					new Vector2(-0.6896097f, -0.53337f),
					new Vector2(-0.6626718f, -0.495657f),
					new Vector2(-0.7596482f, -0.4471688f),
					new Vector2(-0.7273228f, -0.317867f)
				},
				new Vector2[7]
				{
					new Vector2(0.5872458f, -0.09697636f),
					new Vector2(0.4741067f, -0.1185267f),
					new Vector2(0.4848818f, -0.1508521f),
					new Vector2(0.7704234f, -0.4525564f),
					new Vector2(0.6842221f, -0.5064321f),
					new Vector2(0.6949973f, -0.53337f),
					new Vector2(0.8673997f, -0.4848818f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 7,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_7",
			smallImagePath = "Drones/SmallBases/smallBase_7"
		};
		// Slot 8 is the first default part whose footboard width is not 3.17; it uses 3.54. Its
		// two seven-point lists reach x 0.9805388 on the right and -0.9751512 on the left, wider
		// than any earlier slot. The top points at y -0.02693788 tie with slot 5.
		allDroneBases[8] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(0.7219352f, -0.03232545f),
					new Vector2(0.7003849f, -0.02693788f),
					new Vector2(0.5603079f, -0.1562397f),
					new Vector2(0.7273228f, -0.4579439f),
					new Vector2(0.6788346f, -0.5010446f),
					new Vector2(0.6949973f, -0.53337f),
					new Vector2(0.9805388f, -0.5279824f)
				},
				new Vector2[7]
				{
					new Vector2(-0.5549203f, -0.1454646f),
					new Vector2(-0.6949973f, -0.02693788f),
					new Vector2(-0.7380979f, -0.04310061f),
					new Vector2(-0.7273228f, -0.1616273f),
					new Vector2(-0.9751512f, -0.4902694f),
					new Vector2(-0.9697636f, -0.53337f),
					new Vector2(-0.673447f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 8,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.54f, 0.1f),
			imagePath = "Drones/Bases/droneBase_8",
			smallImagePath = "Drones/SmallBases/smallBase_8"
		};
		// Slot 9 is the only slot with four point lists. The first two are the main outlines: 8
		// points on the negative-x side and 7 on the positive-x side. The third list has 3 points
		// and the fourth has 4; both are small and sit near x ±0.77, y -0.38 to -0.46. Code that
		// reads colliderPoints must therefore handle any number of lists, not just two.
		allDroneBases[9] = new DronePart
		{
			colliderPoints = new Vector2[4][]
			{
				new Vector2[8]
				{
					new Vector2(-0.7380979f, -0.2963167f),
					new Vector2(-0.5603079f, -0.1346894f),
					new Vector2(-0.5603079f, -0.1131391f),
					new Vector2(-0.5818582f, -0.09158879f),
					new Vector2(-0.851237f, -0.2208906f),
					new Vector2(-0.8620121f, -0.5279824f),
					new Vector2(-0.6572843f, -0.5279824f),
					new Vector2(-0.6465091f, -0.5172073f)
				},
				new Vector2[7]
				{
					new Vector2(0.8620121f, -0.2208906f),
					new Vector2(0.673447f, -0.09697636f),
					new Vector2(0.5603079f, -0.1239142f),
					new Vector2(0.5603079f, -0.1293018f),
					new Vector2(0.7488731f, -0.3232546f),
					new Vector2(0.6249588f, -0.53337f),
					new Vector2(0.8673997f, -0.53337f)
				},
				new Vector2[3]
				{
					new Vector2(0.7811985f, -0.3825179f),
					new Vector2(0.7596482f, -0.4579439f),
					new Vector2(0.7650357f, -0.4633315f)
				},
				new Vector2[4]
				{
					new Vector2(-0.7811985f, -0.3825179f),
					new Vector2(-0.786586f, -0.3825179f),
					new Vector2(-0.7650357f, -0.4579439f),
					new Vector2(-0.7596482f, -0.4525564f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 9,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_9",
			smallImagePath = "Drones/SmallBases/smallBase_9"
		};
		// Slot 10 pairs an 8-point negative-x list with a 9-point positive-x list. The positive
		// list ends at x 0.9290219, while the negative list reaches x -0.9320506. The two lists
		// are close in size but not mirror images. The footboard width returns to 3.17 after slot
		// 8's 3.54.
		allDroneBases[10] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[8]
				{
					new Vector2(-0.786586f, -0.4148434f),
					new Vector2(-0.7327103f, -0.07003848f),
					new Vector2(-0.786586f, -0.05387576f),
					new Vector2(-0.926663f, -0.2639912f),
					new Vector2(-0.9320506f, -0.5172073f),
					new Vector2(-0.9212755f, -0.5279824f),
					new Vector2(-0.6949973f, -0.5279824f),
					new Vector2(-0.7327103f, -0.4525564f)
				},
				new Vector2[9]
				{
					new Vector2(0.8458494f, -0.08081364f),
					new Vector2(0.7596482f, -0.05387576f),
					new Vector2(0.7327103f, -0.06465091f),
					new Vector2(0.8081364f, -0.35558f),
					new Vector2(0.7057725f, -0.5172073f),
					new Vector2(0.71116f, -0.5279824f),
					new Vector2(0.9158879f, -0.5279824f),
					new Vector2(0.926663f, -0.5010446f),
					new Vector2(0.9290219f, -0.3071586f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 10,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_10",
			smallImagePath = "Drones/SmallBases/smallBase_10"
		};
		// Slot 11 has a 6-point negative-x list and a 7-point positive-x list, reaching x
		// -0.9589885 and 0.9643761 at the bottom. Its footboard width of 3.47 is the second
		// default part that departs from 3.17. Price, bought state and default flag are still the
		// default-part values.
		allDroneBases[11] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[6]
				{
					new Vector2(-0.7327103f, -0.09158879f),
					new Vector2(-0.7704234f, -0.07542606f),
					new Vector2(-0.9105003f, -0.2262782f),
					new Vector2(-0.8620121f, -0.3070918f),
					new Vector2(-0.9589885f, -0.53337f),
					new Vector2(-0.6949973f, -0.53337f)
				},
				new Vector2[7]
				{
					new Vector2(0.8673997f, -0.3017043f),
					new Vector2(0.926663f, -0.2208906f),
					new Vector2(0.8027488f, -0.07542606f),
					new Vector2(0.7434855f, -0.07542606f),
					new Vector2(0.7003849f, -0.5225949f),
					new Vector2(0.71116f, -0.53337f),
					new Vector2(0.9643761f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 11,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.47f, 0.1f),
			imagePath = "Drones/Bases/droneBase_11",
			smallImagePath = "Drones/SmallBases/smallBase_11"
		};
		// Slot 12 has the simplest negative-x list among the default parts after slots 0 and 2,
		// with four points. Its positive-x list has six points. The footboard width is 3.33,
		// between slot 0's 3.17 and slot 8's 3.54.
		allDroneBases[12] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(-0.6249588f, -0.1670149f),
					new Vector2(-0.6465091f, -0.1616273f),
					new Vector2(-0.9158879f, -0.5279824f),
					new Vector2(-0.7704234f, -0.5279824f)
				},
				new Vector2[6]
				{
					new Vector2(0.6518967f, -0.1562397f),
					new Vector2(0.6303464f, -0.1616273f),
					new Vector2(0.6303464f, -0.2586036f),
					new Vector2(0.786586f, -0.5279824f),
					new Vector2(0.9212755f, -0.5279824f),
					new Vector2(0.8242991f, -0.3340297f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 12,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.33f, 0.1f),
			imagePath = "Drones/Bases/droneBase_12",
			smallImagePath = "Drones/SmallBases/smallBase_12"
		};
		// Slot 13 has three lists. A 4-point positive-x list comes first, then a 6-point
		// negative-x list, then a 5-point negative-x list. That last list is small, spanning about
		// x -0.80 to -0.82 and y -0.34 to -0.40. Its lowest y value, -0.5441452, is below the
		// -0.53337 floor used by most other slots. The footboard width is 3.53.
		allDroneBases[13] = new DronePart
		{
			colliderPoints = new Vector2[3][]
			{
				new Vector2[4]
				{
					new Vector2(0.7973612f, -0.1993403f),
					new Vector2(0.6141837f, -0.1724024f),
					new Vector2(0.7057725f, -0.5441452f),
					new Vector2(0.9536009f, -0.5441452f)
				},
				new Vector2[6]
				{
					new Vector2(-0.6195712f, -0.1724024f),
					new Vector2(-0.7919737f, -0.1993403f),
					new Vector2(-0.9589885f, -0.5279824f),
					new Vector2(-0.9536009f, -0.5387576f),
					new Vector2(-0.6680594f, -0.5441452f),
					new Vector2(-0.6896097f, -0.4579439f)
				},
				new Vector2[5]
				{
					new Vector2(-0.7973612f, -0.3448049f),
					new Vector2(-0.8081364f, -0.3771303f),
					new Vector2(-0.8189116f, -0.3825179f),
					new Vector2(-0.8242991f, -0.4040682f),
					new Vector2(-0.8189116f, -0.4040682f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 13,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.53f, 0.1f),
			imagePath = "Drones/Bases/droneBase_13",
			smallImagePath = "Drones/SmallBases/smallBase_13"
		};
		// Slot 14 has two nine-point lists, with the positive-x side first. Both inner edges sit
		// at x ±0.5980209. The outer points reach x 0.9428258 and -0.9374382. Its footboard width
		// of 3.56 is the largest among the default parts.
		allDroneBases[14] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[9]
				{
					new Vector2(0.5980209f, -0.1616273f),
					new Vector2(0.5980209f, -0.2747664f),
					new Vector2(0.7596482f, -0.4471688f),
					new Vector2(0.7650357f, -0.4471688f),
					new Vector2(0.6842221f, -0.495657f),
					new Vector2(0.7003849f, -0.53337f),
					new Vector2(0.9320506f, -0.53337f),
					new Vector2(0.9428258f, -0.5225949f),
					new Vector2(0.8135239f, -0.1939527f)
				},
				new Vector2[9]
				{
					new Vector2(-0.5980209f, -0.1670149f),
					new Vector2(-0.6141837f, -0.1616273f),
					new Vector2(-0.6788346f, -0.2262782f),
					new Vector2(-0.7650357f, -0.1831776f),
					new Vector2(-0.9374382f, -0.53337f),
					new Vector2(-0.6842221f, -0.53337f),
					new Vector2(-0.6788346f, -0.4902694f),
					new Vector2(-0.7488731f, -0.4525564f),
					new Vector2(-0.5980209f, -0.2693788f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 14,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.56f, 0.1f),
			imagePath = "Drones/Bases/droneBase_14",
			smallImagePath = "Drones/SmallBases/smallBase_14"
		};
		// Slot 15 is the last default part: isBought and isDefaultPart are true and the price is
		// 1000 points. Its negative-x list has 11 points, reaching x -0.9643761. Its positive-x
		// list has 9 points, reaching x 0.9697636. The footboard width is 3.38.
		allDroneBases[15] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[11]
				{
					new Vector2(-0.71116f, -0.2370533f),
					new Vector2(-0.71116f, -0.2101155f),
					new Vector2(-0.8242991f, -0.1993403f),
					new Vector2(-0.8673997f, -0.215503f),
					new Vector2(-0.88895f, -0.4202309f),
					new Vector2(-0.9643761f, -0.495657f),
					new Vector2(-0.9643761f, -0.5279824f),
					new Vector2(-0.7219352f, -0.53337f),
					new Vector2(-0.71116f, -0.5225949f),
					new Vector2(-0.71116f, -0.4848818f),
					new Vector2(-0.7973612f, -0.4256185f)
				},
				new Vector2[9]
				{
					new Vector2(0.8566245f, -0.2047279f),
					new Vector2(0.7488731f, -0.1993403f),
					new Vector2(0.7165476f, -0.2316658f),
					new Vector2(0.7165476f, -0.2478285f),
					new Vector2(0.7758109f, -0.2639912f),
					new Vector2(0.8027488f, -0.4148434f),
					new Vector2(0.7165476f, -0.4902694f),
					new Vector2(0.7165476f, -0.53337f),
					new Vector2(0.9697636f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 15,
			price = new Price
			{
				points = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.38f, 0.1f),
			imagePath = "Drones/Bases/droneBase_15",
			smallImagePath = "Drones/SmallBases/smallBase_15"
		};
		// Slot 16 starts the run of parts that begin unbought. From here to slot 35, isBought and
		// isDefaultPart are false and the price is 200 points. Its lists have 5 points (negative
		// x) and 6 points (positive x), and its footboard width is 3.43. All placement values are
		// still the same as in the default slots.
		allDroneBases[16] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[5]
				{
					new Vector2(-0.7704234f, -0.1508521f),
					new Vector2(-0.8458494f, -0.1454646f),
					new Vector2(-0.9374382f, -0.4741067f),
					new Vector2(-0.9320506f, -0.53337f),
					new Vector2(-0.7273228f, -0.53337f)
				},
				new Vector2[6]
				{
					new Vector2(0.88895f, -0.4310061f),
					new Vector2(0.8566245f, -0.1508521f),
					new Vector2(0.786586f, -0.1454646f),
					new Vector2(0.7273228f, -0.53337f),
					new Vector2(0.9428258f, -0.53337f),
					new Vector2(0.9212755f, -0.4579439f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 16,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.43f, 0.1f),
			imagePath = "Drones/Bases/droneBase_16",
			smallImagePath = "Drones/SmallBases/smallBase_16"
		};
		// Slot 17 is the first slot whose points pass beyond x ±1, reaching -1.023639 and 1.023639
		// at the bottom, plus -1.007477 higher up. Its negative-x list has 6 points and its
		// positive-x list has 9. Four of those positive points reappear unchanged in slot 19. Its
		// footboard width is 3.54.
		allDroneBases[17] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[6]
				{
					new Vector2(-0.7758109f, -0.1023639f),
					new Vector2(-1.007477f, -0.2747664f),
					new Vector2(-0.9913139f, -0.4040682f),
					new Vector2(-0.9536009f, -0.3717427f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8027488f, -0.5225949f)
				},
				new Vector2[9]
				{
					new Vector2(0.9428258f, -0.4310061f),
					new Vector2(0.9913139f, -0.4040682f),
					new Vector2(0.8620121f, -0.1023639f),
					new Vector2(0.7758109f, -0.1023639f),
					new Vector2(0.8781748f, -0.3771303f),
					new Vector2(0.7973612f, -0.4417812f),
					new Vector2(0.8027488f, -0.5279824f),
					new Vector2(1.023639f, -0.5279824f),
					new Vector2(1.018252f, -0.4687191f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 17,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.54f, 0.1f),
			imagePath = "Drones/Bases/droneBase_17",
			smallImagePath = "Drones/SmallBases/smallBase_17"
		};
		// Slot 18 lists its positive-x side first with 5 points, then its negative-x side with 6.
		// The top points sit near y -0.14, and the widest points reach x 0.9158879 and -0.9212755.
		// The footboard width is 3.39.
		allDroneBases[18] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[5]
				{
					new Vector2(0.8296867f, -0.140077f),
					new Vector2(0.7596482f, -0.1454646f),
					new Vector2(0.7219352f, -0.53337f),
					new Vector2(0.9158879f, -0.53337f),
					new Vector2(0.88895f, -0.2478285f)
				},
				new Vector2[6]
				{
					new Vector2(-0.7488731f, -0.1454646f),
					new Vector2(-0.8135239f, -0.140077f),
					new Vector2(-0.9212755f, -0.5225949f),
					new Vector2(-0.7273228f, -0.53337f),
					new Vector2(-0.7219352f, -0.495657f),
					new Vector2(-0.7811985f, -0.4417812f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 18,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.39f, 0.1f),
			imagePath = "Drones/Bases/droneBase_18",
			smallImagePath = "Drones/SmallBases/smallBase_18"
		};
		// Slot 19 has two seven-point lists. Its positive-x list contains four points also present
		// in slot 17's positive list: (0.9428258, -0.4310061), (0.9913139, -0.4040682), (1.023639,
		// -0.5279824) and (1.018252, -0.4687191). Its footboard width of 3.75 is shared with slots
		// 28 and 32.
		allDroneBases[19] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(0.9428258f, -0.4310061f),
					new Vector2(0.9913139f, -0.4040682f),
					new Vector2(0.8566245f, -0.1077515f),
					new Vector2(0.7273228f, -0.09697636f),
					new Vector2(0.8081364f, -0.5279824f),
					new Vector2(1.023639f, -0.5279824f),
					new Vector2(1.018252f, -0.4687191f)
				},
				new Vector2[7]
				{
					new Vector2(-0.7219352f, -0.1023639f),
					new Vector2(-1.002089f, -0.2747664f),
					new Vector2(-0.9805388f, -0.393293f),
					new Vector2(-0.9212755f, -0.4256185f),
					new Vector2(-0.9913139f, -0.4471688f),
					new Vector2(-1.018252f, -0.5279824f),
					new Vector2(-0.786586f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 19,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.75f, 0.1f),
			imagePath = "Drones/Bases/droneBase_19",
			smallImagePath = "Drones/SmallBases/smallBase_19"
		};
		// Slot 20 pairs a 6-point positive-x list, which reaches x 0.9913139, with a 5-point
		// negative-x list, which reaches x -0.9859264. The top edges sit at y -0.140077. The
		// footboard width is 3.49.
		allDroneBases[20] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[6]
				{
					new Vector2(0.9051127f, -0.2963167f),
					new Vector2(0.9428258f, -0.2316658f),
					new Vector2(0.88895f, -0.140077f),
					new Vector2(0.8081364f, -0.140077f),
					new Vector2(0.7057725f, -0.5279824f),
					new Vector2(0.9913139f, -0.5225949f)
				},
				new Vector2[5]
				{
					new Vector2(-0.7380979f, -0.2532161f),
					new Vector2(-0.786586f, -0.140077f),
					new Vector2(-0.88895f, -0.1508521f),
					new Vector2(-0.9859264f, -0.53337f),
					new Vector2(-0.7057725f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 20,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.49f, 0.1f),
			imagePath = "Drones/Bases/droneBase_20",
			smallImagePath = "Drones/SmallBases/smallBase_20"
		};
		// Slot 21 is compact, with a 4-point negative-x list and a 5-point positive-x list. Both
		// lists bottom out at y -0.53337 with outer x ±0.9320506. The footboard width is 3.32, the
		// smallest among the purchasable slots apart from the 3.17 entries.
		allDroneBases[21] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(-0.7650357f, -0.1616273f),
					new Vector2(-0.851237f, -0.1454646f),
					new Vector2(-0.9320506f, -0.53337f),
					new Vector2(-0.7165476f, -0.53337f)
				},
				new Vector2[5]
				{
					new Vector2(0.8566245f, -0.1454646f),
					new Vector2(0.7488731f, -0.1508521f),
					new Vector2(0.786586f, -0.3717427f),
					new Vector2(0.7165476f, -0.53337f),
					new Vector2(0.9320506f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 21,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.32f, 0.1f),
			imagePath = "Drones/Bases/droneBase_21",
			smallImagePath = "Drones/SmallBases/smallBase_21"
		};
		// Slot 22 has a 5-point negative-x list and a 7-point positive-x list. The outer x on both
		// sides is ±0.8835624. Its footboard width of 3.17 equals the value most default parts
		// use, even though this slot is priced and unbought.
		allDroneBases[22] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[5]
				{
					new Vector2(-0.7973612f, -0.1454646f),
					new Vector2(-0.8835624f, -0.17779f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.7758109f, -0.53337f),
					new Vector2(-0.7596482f, -0.5172073f)
				},
				new Vector2[7]
				{
					new Vector2(0.8242991f, -0.1454646f),
					new Vector2(0.7811985f, -0.1454646f),
					new Vector2(0.7650357f, -0.3448049f),
					new Vector2(0.8189116f, -0.3825179f),
					new Vector2(0.7650357f, -0.5225949f),
					new Vector2(0.7704234f, -0.53337f),
					new Vector2(0.8835624f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 22,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_22",
			smallImagePath = "Drones/SmallBases/smallBase_22"
		};
		// Slot 23 lists 6 negative-x points and 4 positive-x points. The inner edges are vertical
		// at x ±0.7758109, from y -0.1454646 down to -0.53337, and the outer edges reach
		// ±0.8943376. The footboard width is 3.17, the same as slot 22.
		allDroneBases[23] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[6]
				{
					new Vector2(-0.7811985f, -0.1454646f),
					new Vector2(-0.8566245f, -0.1562397f),
					new Vector2(-0.8943376f, -0.5279824f),
					new Vector2(-0.88895f, -0.53337f),
					new Vector2(-0.7758109f, -0.53337f),
					new Vector2(-0.7758109f, -0.1508521f)
				},
				new Vector2[4]
				{
					new Vector2(0.7758109f, -0.1454646f),
					new Vector2(0.7758109f, -0.53337f),
					new Vector2(0.8943376f, -0.53337f),
					new Vector2(0.851237f, -0.1454646f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 23,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_23",
			smallImagePath = "Drones/SmallBases/smallBase_23"
		};
		// Slot 24 has two four-point lists, with the positive-x side first. Both have top points
		// at y -0.1131391 and outer points near x ±0.99. The inner edges are vertical at x
		// 0.7596482 and -0.7488731. The footboard width is 3.6.
		allDroneBases[24] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(0.7596482f, -0.140077f),
					new Vector2(0.7596482f, -0.53337f),
					new Vector2(0.9913139f, -0.53337f),
					new Vector2(0.8727873f, -0.1131391f)
				},
				new Vector2[4]
				{
					new Vector2(-0.8673997f, -0.1131391f),
					new Vector2(-0.9859264f, -0.5225949f),
					new Vector2(-0.7488731f, -0.53337f),
					new Vector2(-0.7488731f, -0.1131391f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 24,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.6f, 0.1f),
			imagePath = "Drones/Bases/droneBase_24",
			smallImagePath = "Drones/SmallBases/smallBase_24"
		};
		// Slot 25 pairs a 5-point positive-x list with a 6-point negative-x list. Its top-outer
		// points sit high and wide, at (0.9697636, -0.1508521) and (-0.9536009, -0.1239142). The
		// footboard width is 3.53, the same value slot 13 uses.
		allDroneBases[25] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[5]
				{
					new Vector2(0.9697636f, -0.1508521f),
					new Vector2(0.7919737f, -0.1131391f),
					new Vector2(0.7596482f, -0.140077f),
					new Vector2(0.7542606f, -0.53337f),
					new Vector2(0.9859264f, -0.53337f)
				},
				new Vector2[6]
				{
					new Vector2(-0.9536009f, -0.1239142f),
					new Vector2(-0.9805388f, -0.1670149f),
					new Vector2(-0.8997251f, -0.3986806f),
					new Vector2(-0.9859264f, -0.53337f),
					new Vector2(-0.7488731f, -0.53337f),
					new Vector2(-0.7704234f, -0.1131391f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 25,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.53f, 0.1f),
			imagePath = "Drones/Bases/droneBase_25",
			smallImagePath = "Drones/SmallBases/smallBase_25"
		};
		// Slot 26 has the widest outline and the widest footboard in the catalogue. Its points
		// reach x 1.109841 and -1.104453, and its footboard width is 4.18. The positive-x list has
		// 7 points and the negative-x list has 10.
		allDroneBases[26] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(0.8566245f, -0.09158879f),
					new Vector2(0.7542606f, -0.09697636f),
					new Vector2(0.71116f, -0.1939527f),
					new Vector2(0.9212755f, -0.4256185f),
					new Vector2(0.8404619f, -0.4579439f),
					new Vector2(0.8835624f, -0.5279824f),
					new Vector2(1.109841f, -0.5225949f)
				},
				new Vector2[10]
				{
					new Vector2(-0.7057725f, -0.1939527f),
					new Vector2(-0.7542606f, -0.09158879f),
					new Vector2(-0.851237f, -0.1077515f),
					new Vector2(-0.851237f, -0.1724024f),
					new Vector2(-0.8242991f, -0.17779f),
					new Vector2(-0.8350742f, -0.17779f),
					new Vector2(-1.104453f, -0.5279824f),
					new Vector2(-0.8620121f, -0.5279824f),
					new Vector2(-0.8296867f, -0.4579439f),
					new Vector2(-0.9051127f, -0.4256185f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 26,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(4.18f, 0.1f),
			imagePath = "Drones/Bases/droneBase_26",
			smallImagePath = "Drones/SmallBases/smallBase_26"
		};
		// Slot 27 reuses slot 26's extreme x values, 1.109841 on the right and -1.104453 on the
		// left, but with simpler lists: 4 positive-x points and 7 negative-x points. Its footboard
		// width of 3.99 is second only to slot 26's 4.18.
		allDroneBases[27] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(0.8296867f, -0.09158879f),
					new Vector2(0.7165476f, -0.1562397f),
					new Vector2(0.8781748f, -0.5279824f),
					new Vector2(1.109841f, -0.5118197f)
				},
				new Vector2[7]
				{
					new Vector2(-0.7057725f, -0.1993403f),
					new Vector2(-0.7650357f, -0.09697636f),
					new Vector2(-0.851237f, -0.1077515f),
					new Vector2(-1.104453f, -0.5118197f),
					new Vector2(-0.88895f, -0.5279824f),
					new Vector2(-0.8296867f, -0.4633315f),
					new Vector2(-0.8835624f, -0.4040682f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 27,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.99f, 0.1f),
			imagePath = "Drones/Bases/droneBase_27",
			smallImagePath = "Drones/SmallBases/smallBase_27"
		};
		// Slot 28 has a 7-point positive-x list and a 4-point negative-x list. The negative list
		// reaches x -1.034415, the furthest left of any slot except 26 and 27. The footboard width
		// is 3.75.
		allDroneBases[28] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(0.9051127f, -0.1562397f),
					new Vector2(0.7650357f, -0.1454646f),
					new Vector2(0.7596482f, -0.2478285f),
					new Vector2(0.8458494f, -0.5225949f),
					new Vector2(1.023639f, -0.5279824f),
					new Vector2(1.029027f, -0.4579439f),
					new Vector2(0.8943376f, -0.2639912f)
				},
				new Vector2[4]
				{
					new Vector2(-1.034415f, -0.4687191f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8027488f, -0.4741067f),
					new Vector2(-0.7650357f, -0.1454646f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 28,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.75f, 0.1f),
			imagePath = "Drones/Bases/droneBase_28",
			smallImagePath = "Drones/SmallBases/smallBase_28"
		};
		// Slot 29 has a 7-point positive-x list and a 6-point negative-x list, with top edges at y
		// -0.1293018 and -0.1346894. The outer x values stay under ±0.95. The footboard width is
		// 3.36.
		allDroneBases[29] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(0.8458494f, -0.1293018f),
					new Vector2(0.7650357f, -0.1293018f),
					new Vector2(0.7811985f, -0.4094558f),
					new Vector2(0.71116f, -0.4579439f),
					new Vector2(0.71116f, -0.5225949f),
					new Vector2(0.9374382f, -0.5279824f),
					new Vector2(0.9428258f, -0.4902694f)
				},
				new Vector2[6]
				{
					new Vector2(-0.8027488f, -0.3879054f),
					new Vector2(-0.7488731f, -0.1346894f),
					new Vector2(-0.8566245f, -0.1346894f),
					new Vector2(-0.9374382f, -0.5279824f),
					new Vector2(-0.7057725f, -0.5279824f),
					new Vector2(-0.7057725f, -0.4525564f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 29,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.36f, 0.1f),
			imagePath = "Drones/Bases/droneBase_29",
			smallImagePath = "Drones/SmallBases/smallBase_29"
		};
		// Slot 30 also has a 7-point positive-x list and a 6-point negative-x list. Both lists
		// have an inward step at y -0.4202309, on the right at x 0.7704234 and on the left at x
		// -0.7811985. The footboard width is 3.47, the same as slot 11.
		allDroneBases[30] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[7]
				{
					new Vector2(0.7704234f, -0.4202309f),
					new Vector2(0.8727873f, -0.1670149f),
					new Vector2(0.8458494f, -0.1239142f),
					new Vector2(0.71116f, -0.1670149f),
					new Vector2(0.71116f, -0.5279824f),
					new Vector2(0.9320506f, -0.5279824f),
					new Vector2(0.9374382f, -0.4902694f)
				},
				new Vector2[6]
				{
					new Vector2(-0.8673997f, -0.1185267f),
					new Vector2(-0.7811985f, -0.4202309f),
					new Vector2(-0.9158879f, -0.4579439f),
					new Vector2(-0.9428258f, -0.5279824f),
					new Vector2(-0.7165476f, -0.5279824f),
					new Vector2(-0.6949973f, -0.2316658f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 30,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.47f, 0.1f),
			imagePath = "Drones/Bases/droneBase_30",
			smallImagePath = "Drones/SmallBases/smallBase_30"
		};
		// Slot 31 has two four-point lists, with the positive-x side first. Its bottom-right
		// points stop at y -0.5172073 rather than the more common -0.5279824. The footboard width
		// is 3.5.
		allDroneBases[31] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(0.8727873f, -0.1508521f),
					new Vector2(0.7811985f, -0.1508521f),
					new Vector2(0.708082f, -0.5156623f),
					new Vector2(0.9482133f, -0.5172073f)
				},
				new Vector2[4]
				{
					new Vector2(-0.7473204f, -0.1477718f),
					new Vector2(-0.8527756f, -0.144683f),
					new Vector2(-0.9374382f, -0.5279824f),
					new Vector2(-0.71116f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 31,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.5f, 0.1f),
			imagePath = "Drones/Bases/droneBase_31",
			smallImagePath = "Drones/SmallBases/smallBase_31"
		};
		// Slot 32 has two four-point lists that slant outward toward the bottom, reaching x
		// 1.034415 and -1.023639. The top inner points sit near x ±0.77 at y about -0.15. The
		// footboard width is 3.75, the same as slots 19 and 28.
		allDroneBases[32] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(0.8620121f, -0.1454646f),
					new Vector2(0.7704234f, -0.1454646f),
					new Vector2(0.8727873f, -0.5279824f),
					new Vector2(1.034415f, -0.5225949f)
				},
				new Vector2[4]
				{
					new Vector2(-0.88895f, -0.1454646f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8781748f, -0.5279824f),
					new Vector2(-0.7650357f, -0.1616273f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 32,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.75f, 0.1f),
			imagePath = "Drones/Bases/droneBase_32",
			smallImagePath = "Drones/SmallBases/smallBase_32"
		};
		// Slot 33 lists its negative-x side first, then the positive-x side, each with four
		// points. Both reach x ±1.023639 at the bottom. The footboard width is 3.65.
		allDroneBases[33] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(-0.8002176f, -0.1411915f),
					new Vector2(-0.8824614f, -0.1688798f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8727873f, -0.5279824f)
				},
				new Vector2[4]
				{
					new Vector2(0.8591599f, -0.1197921f),
					new Vector2(0.785637f, -0.1484765f),
					new Vector2(0.8781748f, -0.5279824f),
					new Vector2(1.023639f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 33,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.65f, 0.1f),
			imagePath = "Drones/Bases/droneBase_33",
			smallImagePath = "Drones/SmallBases/smallBase_33"
		};
		// Slot 34 has two four-point lists, negative-x first. They are close mirrors of each
		// other, with top points at x ±0.851237 and ±0.7704234 and bottom points at x ±0.8727873
		// and ±0.71116. The footboard width is 3.17.
		allDroneBases[34] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[4]
				{
					new Vector2(-0.7704234f, -0.1454646f),
					new Vector2(-0.851237f, -0.1454646f),
					new Vector2(-0.8727873f, -0.5172073f),
					new Vector2(-0.71116f, -0.5279824f)
				},
				new Vector2[4]
				{
					new Vector2(0.851237f, -0.1454646f),
					new Vector2(0.7704234f, -0.1508521f),
					new Vector2(0.71116f, -0.5279824f),
					new Vector2(0.8727873f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 34,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_34",
			smallImagePath = "Drones/SmallBases/smallBase_34"
		};
		// Slot 35 fills the last index in the 36-element array. It has two five-point lists,
		// negative-x first, reaching x -0.9158879 and 0.926663. The footboard width is 3.37. As
		// with slots 16 to 34, it starts unbought at 200 points.
		allDroneBases[35] = new DronePart
		{
			colliderPoints = new Vector2[2][]
			{
				new Vector2[5]
				{
					new Vector2(-0.7919737f, -0.1454646f),
					new Vector2(-0.8350742f, -0.1454646f),
					new Vector2(-0.9158879f, -0.5279824f),
					new Vector2(-0.7596482f, -0.5225949f),
					new Vector2(-0.7488731f, -0.4525564f)
				},
				new Vector2[5]
				{
					new Vector2(0.8458494f, -0.1454646f),
					new Vector2(0.7811985f, -0.1562397f),
					new Vector2(0.7704234f, -0.5279824f),
					new Vector2(0.9212755f, -0.5279824f),
					new Vector2(0.926663f, -0.4848818f)
				}
			},
			InGameLocalCoordinates = new Vector2(0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 35,
			price = new Price
			{
				points = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0f, -1.34f),
			footboardColliderSize = new Vector2(3.37f, 0.1f),
			imagePath = "Drones/Bases/droneBase_35",
			smallImagePath = "Drones/SmallBases/smallBase_35"
		};
	}
}
