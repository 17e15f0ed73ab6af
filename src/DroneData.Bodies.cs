/*
 * Builds the catalogue of 36 drone bodies for the partial DroneData class and stores it in its
 * static allDroneBodies array. InitDroneBodies allocates the array, then fills each slot with one
 * DronePartBody whose partIndex equals the slot and whose three path strings end in that same
 * number. Each entry carries collision polygons, in-game and menu placement, a price and two
 * ownership flags. It then carries either a propeller layout or, when isUsingPropellers is false,
 * a jet engine layout. Slots 0–15 set isBought and isDefaultPart to true, and slots 16–35 set both
 * to false. Until the method runs, any reader of allDroneBodies sees its earlier value.
 */
using UnityEngine;

public static partial class DroneData
{
    /// <summary>
    /// The method takes no input, has no branches and returns nothing, so every call produces the
    /// same data. A repeat call replaces the array reference with newly built DronePartBody
    /// objects, and code still holding the old array keeps the old entries. Each slot assignment
    /// stands alone, so the order in which slots are filled matters to nothing here. Adding a body
    /// means raising the array length, writing an assignment at the new index, setting partIndex to
    /// that index and matching the path suffixes. Reusing an index silently overwrites the earlier
    /// entry, with no error.
    /// </summary>
    private static void InitDroneBodies()
    {
        // A length of 36 matches indices 0 through 35, and each of those indices is assigned
        // below, so no slot keeps its default null. C# arrays have a fixed length, so assigning
        // index 36 or higher would throw IndexOutOfRangeException at run time instead of growing
        // the array. The array reaches the shared static field before any slot is filled, but
        // nothing in this method reads it in between. Every body written below shares these
        // values: InGameLocalCoordinates (0, -0.42), InGameLocalScale (1.8, 1.8), menuCoordinates
        // (-0.9, -13.2) and a propellerCoordinatesMenu equal to menuCoordinates.
        allDroneBodies = new DronePartBody[36];

        // This is a 400-point body, with isBought and isDefaultPart set, that uses two propellers.
        // colliderPoints is a jagged array holding two polygons. The first has 15 points, all at
        // negative x from -2.11193 to -1.174492. The second has 17 points, all at positive x from
        // 1.179879 to 2.117317, so the span between about ±1.17 has no collision outline. Both
        // polygons top out at y 0.1993403, and the propellers sit just above that at y 0.223, at x
        // -2.014 and 2.025, which are 4.039 apart with a midpoint of 0.0055. In C#, the F and f
        // suffixes both mark float literals, so mixing them changes nothing.
        allDroneBodies[0] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {

                new Vector2[]
                {
                new Vector2(-1.912589F, 0.02693788F),
                new Vector2(-1.93414F, 0.1939527F),
                new Vector2(-1.944915F, 0.1993403F),
                new Vector2(-2.101155F, 0.1993403F),
                new Vector2(-2.11193F, 0.1885651F),
                new Vector2(-2.106542F, 0.1616273F),
                new Vector2(-2.11193F, -0.1077515F),
                new Vector2(-2.074217F, -0.1508521F),
                new Vector2(-1.993403F, -0.1616273F),
                new Vector2(-1.874876F, -0.1077515F),
                new Vector2(-1.530071F, -0.08620121F),
                new Vector2(-1.212205F, -0.1616273F),
                new Vector2(-1.179879F, -0.1616273F),
                new Vector2(-1.174492F, -0.1562397F),
                new Vector2(-1.174492F, 0.005387576F)
                },

                new Vector2[]
                {
                new Vector2(2.036504F, -0.1670149F),
                new Vector2(2.090379F, -0.1562397F),
                new Vector2(2.117317F, -0.1077515F),
                new Vector2(2.11193F, 0.1346894F),
                new Vector2(2.117317F, 0.1616273F),
                new Vector2(2.117317F, 0.1993403F),
                new Vector2(1.923365F, 0.1993403F),
                new Vector2(1.944915F, 0.1185267F),
                new Vector2(1.928752F, 0.02693788F),
                new Vector2(1.196042F, 0F),
                new Vector2(1.179879F, -0.005387576F),
                new Vector2(1.179879F, -0.1670149F),
                new Vector2(1.24453F, -0.1670149F),
                new Vector2(1.519296F, -0.1023639F),
                new Vector2(1.761737F, -0.09158879F),
                new Vector2(1.896427F, -0.1185267F),
                new Vector2(1.988016F, -0.1670149F)
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 0,
            price = new Price { points = 400},
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.014f, 0.223f), new Vector2(2.025f, 0.223f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.3668f, 0.2030911f),
            propellersColor = new Color(0.9019608f, 0.3764706f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_0",
            propellerImageMenu = "Drones/Propellers/propellers_0",
            smallImagePath = "Drones/SmallBodies/smallBody_0",

        };

        // Placement, scale, price and flags are the same as body 0. Here, though, colliderPoints
        // lists the positive-x polygon first (14 points) and the negative-x polygon second (12
        // points), so a polygon's index in this array does not tell which side it covers. Both
        // polygons drop to y -0.2316658, lower than body 0's -0.1670149. The propellers sit at y
        // 0.253, at x -2.026001 and 2.029. propellerLocaScaleInGame has y 0.8298839, against
        // 0.3668 for body 0, while its x and z match. propellersColor repeats body 0's value
        // exactly, and body 4 uses it again.
        allDroneBodies[1] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.11193F, 0.1993403F),
                new Vector2(1.95569F, 0.1993403F),
                new Vector2(1.939527F, 0.1939527F),
                new Vector2(1.93414F, -0.04310061F),
                new Vector2(1.179879F, 0.01616273F),
                new Vector2(1.174492F, 0F),
                new Vector2(1.174492F, -0.1616273F),
                new Vector2(1.260693F, -0.1724024F),
                new Vector2(1.282243F, -0.1670149F),
                new Vector2(1.686311F, -0.1724024F),
                new Vector2(1.988016F, -0.2316658F),
                new Vector2(2.079604F, -0.2316658F),
                new Vector2(2.117317F, -0.1939527F),
                new Vector2(2.122705F, 0.1939527F),
                },

                new Vector2[]
                {
                new Vector2(-1.196042F, 0.01077515F),
                new Vector2(-1.923365F, -0.04310061F),
                new Vector2(-1.928752F, 0.1939527F),
                new Vector2(-1.944915F, 0.1993403F),
                new Vector2(-2.101155F, 0.1993403F),
                new Vector2(-2.11193F, 0.1885651F),
                new Vector2(-2.106542F, 0.1616273F),
                new Vector2(-2.106542F, -0.1939527F),
                new Vector2(-2.068829F, -0.2316658F),
                new Vector2(-1.993403F, -0.2316658F),
                new Vector2(-1.174492F, -0.1724024F),
                new Vector2(-1.174492F, 0F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 1,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.026001f, 0.253f), new Vector2(2.029f, 0.253f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.8298839f, 0.2030911f),
            propellersColor = new Color(0.9019608f, 0.3764706f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_1",
            propellerImageMenu = "Drones/Propellers/propellers_1",
            smallImagePath = "Drones/SmallBodies/smallBody_1",
        };

        // This 400-point body, with isBought and isDefaultPart set, lists its positive-x polygon
        // first (19 points) and its negative-x polygon second (18 points). Both bottom out near y
        // -0.2747664, the lowest of bodies 0–2, and their inner edges sit at x ±1.179879, as in
        // body 0. The two propellers are at y 0.263, at x -2.033 and 2.022. The propeller scale's
        // y of 0.6846544 lies between the values of bodies 0 and 1. propellersColor changes red
        // and green from body 0's while blue stays 0. Alpha is 1, as in every propeller entry, and
        // each channel stays within the 0 to 1 float range used by Unity's Color.
        allDroneBodies[2] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.11193F, 0.1939527F),
                new Vector2(2.101155F, 0.1993403F),
                new Vector2(1.944915F, 0.1993403F),
                new Vector2(1.93414F, 0.1885651F),
                new Vector2(1.966465F, -0.005387576F),
                new Vector2(1.923365F, -0.08620121F),
                new Vector2(1.293018F, 0.03232545F),
                new Vector2(1.196042F, 0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1454646F),
                new Vector2(1.190654F, -0.1562397F),
                new Vector2(1.206817F, -0.1562397F),
                new Vector2(1.346894F, -0.09158879F),
                new Vector2(1.750962F, -0.1293018F),
                new Vector2(1.891039F, -0.2047279F),
                new Vector2(1.950302F, -0.2693788F),
                new Vector2(2.058054F, -0.2747664F),
                new Vector2(2.101155F, -0.2370533F),
                new Vector2(2.11193F, -0.1670149F),
                },

                new Vector2[]
                {
                new Vector2(-1.472874F, -0.07503581F),
                new Vector2(-1.185267F, -0.1616273F),
                new Vector2(-1.179879F, -0.1454646F),
                new Vector2(-1.179879F, -0.005387576F),
                new Vector2(-1.212205F, 0.01616273F),
                new Vector2(-1.659373F, 0.005387576F),
                new Vector2(-1.923365F, -0.08620121F),
                new Vector2(-1.961078F, -0.02693788F),
                new Vector2(-1.966465F, 0.06465091F),
                new Vector2(-1.923365F, 0.1724024F),
                new Vector2(-1.939527F, 0.1993403F),
                new Vector2(-2.101155F, 0.1993403F),
                new Vector2(-2.11193F, 0.1885651F),
                new Vector2(-2.079604F, -0.07003848F),
                new Vector2(-2.11193F, -0.2316658F),
                new Vector2(-2.063442F, -0.2747664F),
                new Vector2(-1.95569F, -0.2639912F),
                new Vector2(-1.750962F, -0.1293018F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 2,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.033f, 0.263f), new Vector2(2.022f, 0.263f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.6846544f, 0.2030911f),
            propellersColor = new Color(0.6509804f, 0.7686275f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_2",
            propellerImageMenu = "Drones/Propellers/propellers_2",
            smallImagePath = "Drones/SmallBodies/smallBody_2",
        };

        // The negative-x polygon comes first (19 points), then the positive-x polygon (16 points).
        // Both outlines hang lower than in bodies 0–2: they reach down to y -0.3825179 and stop at
        // y 0.02693788 at the top. The propellers sit correspondingly lower, at y 0.108 on the
        // negative side and 0.1079998 on the positive side, so the pair is off level by 0.0000002.
        // propellerLocaScaleInGame has x 0.207648, narrower than the 0.237312 of bodies 0–2, and y
        // 0.8301435. Price, flags and placement match body 0.
        allDroneBodies[3] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.519296F, -0.215503F),
                new Vector2(-1.190654F, -0.1670149F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.005387576F),
                new Vector2(-1.228367F, 0.005387576F),
                new Vector2(-1.341506F, -0.0215503F),
                new Vector2(-1.724024F, -0.2101155F),
                new Vector2(-1.831776F, -0.2262782F),
                new Vector2(-1.907202F, -0.1831776F),
                new Vector2(-1.923365F, -0.07003848F),
                new Vector2(-1.917977F, 0.0215503F),
                new Vector2(-1.93414F, 0.02693788F),
                new Vector2(-2.084992F, 0.02693788F),
                new Vector2(-2.101155F, 0.01616273F),
                new Vector2(-2.106542F, -0.1885651F),
                new Vector2(-2.074217F, -0.2963167F),
                new Vector2(-2.009566F, -0.35558F),
                new Vector2(-1.944915F, -0.3825179F),
                new Vector2(-1.853326F, -0.3825179F),
                },

                new Vector2[]
                {
                new Vector2(2.106542F, 0.02693788F),
                new Vector2(1.917977F, 0.02693788F),
                new Vector2(1.907202F, -0.1831776F),
                new Vector2(1.718637F, -0.215503F),
                new Vector2(1.460033F, -0.07003848F),
                new Vector2(1.249918F, 0F),
                new Vector2(1.185267F, 0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1508521F),
                new Vector2(1.190654F, -0.1616273F),
                new Vector2(1.470808F, -0.1993403F),
                new Vector2(1.853326F, -0.3825179F),
                new Vector2(1.950302F, -0.3825179F),
                new Vector2(1.993403F, -0.3663552F),
                new Vector2(2.084992F, -0.2909291F),
                new Vector2(2.106542F, -0.1993403F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 3,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.015f, 0.108f), new Vector2(2.013f, 0.1079998f)
            },
            propellerLocaScaleInGame = new Vector3(0.207648f, 0.8301435f, 0.2030911f),
            propellersColor = new Color(0.09803922f, 0.5960785f, 0.8588236f, 1f),
            imagePath = "Drones/Bodies/droneBody_3",
            propellerImageMenu = "Drones/Propellers/propellers_3",
            smallImagePath = "Drones/SmallBodies/smallBody_3",
        };

        // This is the first body with four propellers. No count field is set anywhere, so the
        // number of propellers is simply the length of propellerCoordinatesInGame. The list starts
        // with the two on the negative side, at y 0.38 and then 0.262, and then gives the two at x
        // 2.036, at y 0.262 and then 0.3800001. The list therefore runs down one side and back up
        // the other. All four share one scale of (0.237312, 0.5410297, 0.2030911). The polygons
        // have 13 and 14 points, and their outer edges reach x -2.15503 and 2.171193, wider than
        // bodies 0–3. propellersColor repeats body 0's.
        allDroneBodies[4] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.163716F, -0.1454646F),
                new Vector2(-1.163716F, 0F),
                new Vector2(-1.174492F, 0.01077515F),
                new Vector2(-1.912589F, 0.17779F),
                new Vector2(-1.939527F, 0.2047279F),
                new Vector2(-2.101155F, 0.2047279F),
                new Vector2(-2.11193F, 0.1939527F),
                new Vector2(-2.15503F, 0.08620121F),
                new Vector2(-2.15503F, -0.1831776F),
                new Vector2(-2.106542F, -0.2316658F),
                new Vector2(-1.97724F, -0.2316658F),
                new Vector2(-1.907202F, -0.1670149F),
                new Vector2(-1.185267F, -0.1616273F),
                },

                new Vector2[]
                {
                new Vector2(2.165806F, 0.07542606F),
                new Vector2(2.122705F, 0.1939527F),
                new Vector2(2.11193F, 0.2047279F),
                new Vector2(1.95569F, 0.2047279F),
                new Vector2(1.917977F, 0.17779F),
                new Vector2(1.179879F, 0.01077515F),
                new Vector2(1.174492F, 0.01077515F),
                new Vector2(1.174492F, -0.1616273F),
                new Vector2(1.928752F, -0.1616273F),
                new Vector2(1.928752F, -0.17779F),
                new Vector2(1.998791F, -0.2316658F),
                new Vector2(2.122705F, -0.2316658F),
                new Vector2(2.160418F, -0.1993403F),
                new Vector2(2.171193F, -0.1670149F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 4,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.024f, 0.38f), new Vector2(-2.023998f, 0.262f), new Vector2(2.036f, 0.2620001f), new Vector2(2.036f, 0.3800001f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.9019608f, 0.3764706f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_4",
            propellerImageMenu = "Drones/Propellers/propellers_4",
            smallImagePath = "Drones/SmallBodies/smallBody_4",
        };

        // The four propellers are listed positive side first: (2.035999, 0.427) and (2.035999,
        // 0.309), then (-2.023998, 0.309) and (-2.023998, 0.427). The x values do not mirror each
        // other: their midpoint is (2.035999 - 2.023998) / 2 ≈ 0.006, the same offset as the x
        // pairs of bodies 4, 6 and 7. The positive-x polygon has 17 points and the negative-x
        // polygon 15. Both tops reach y 0.2424409, above body 4's 0.2047279. The propellers are
        // 0.047 higher than body 4's (0.427 against 0.38), and propellerLocaScaleInGame equals
        // body 4's.
        allDroneBodies[5] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.11193F, 0.2424409F),
                new Vector2(1.961078F, 0.2424409F),
                new Vector2(1.950302F, 0.2316658F),
                new Vector2(1.944915F, 0.1831776F),
                new Vector2(1.713249F, 0.03771303F),
                new Vector2(1.492358F, -0.0215503F),
                new Vector2(1.190654F, 0F),
                new Vector2(1.185267F, -0.01616273F),
                new Vector2(1.185267F, -0.1670149F),
                new Vector2(1.26608F, -0.2047279F),
                new Vector2(1.605498F, -0.2101155F),
                new Vector2(1.891039F, -0.1724024F),
                new Vector2(1.988016F, -0.2262782F),
                new Vector2(2.079604F, -0.2262782F),
                new Vector2(2.090379F, -0.2208906F),
                new Vector2(2.117317F, -0.1616273F),
                new Vector2(2.122705F, 0.2370533F),
                },

                new Vector2[]
                {
                new Vector2(-1.24453F, -0.1939527F),
                new Vector2(-1.163716F, -0.1670149F),
                new Vector2(-1.163716F, 0.01077515F),
                new Vector2(-1.271468F, -0.01616273F),
                new Vector2(-1.271468F, -0.02693788F),
                new Vector2(-1.470808F, -0.0215503F),
                new Vector2(-1.691699F, 0.03771303F),
                new Vector2(-1.928752F, 0.1885651F),
                new Vector2(-1.917977F, 0.2424409F),
                new Vector2(-2.101155F, 0.2424409F),
                new Vector2(-2.095767F, -0.17779F),
                new Vector2(-2.068829F, -0.2208906F),
                new Vector2(-1.971853F, -0.2262782F),
                new Vector2(-1.95569F, -0.215503F),
                new Vector2(-1.907202F, -0.1616273F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 5,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.035999f, 0.427f), new Vector2(2.035999f, 0.309f), new Vector2(-2.023998f, 0.309f),
                new Vector2(-2.023998f, 0.427f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.5921569f, 0.909804f, 0.003921569f, 1f),
            imagePath = "Drones/Bodies/droneBody_5",
            propellerImageMenu = "Drones/Propellers/propellers_5",
            smallImagePath = "Drones/SmallBodies/smallBody_5",
        };

        // The four propellers sit in pairs: x -2.023998 at y 0.384 and 0.266, and x 2.035999 at y
        // 0.266 and 0.384. The vertical gap within each pair is 0.384 - 0.266 = 0.118, the same
        // gap as in body 4 (0.38 - 0.262) and body 5 (0.427 - 0.309). All three bodies use the
        // same propeller scale, whose y is 0.5410297. The negative-x polygon has 15 points and the
        // positive-x polygon 18. Both tops sit at y 0.2047279, as in body 4, and the bottoms reach
        // y -0.2370533. This is a 400-point body with isBought and isDefaultPart set.
        allDroneBodies[6] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.492358F, -0.1131391F),
                new Vector2(-1.196042F, -0.1670149F),
                new Vector2(-1.163716F, -0.1508521F),
                new Vector2(-1.163716F, 0F),
                new Vector2(-1.169104F, 0.01616273F),
                new Vector2(-1.583947F, 0.01077515F),
                new Vector2(-1.79945F, 0.05926333F),
                new Vector2(-1.896427F, 0.1023639F),
                new Vector2(-1.917977F, 0.2047279F),
                new Vector2(-2.106542F, 0.2047279F),
                new Vector2(-2.15503F, 0.08620121F),
                new Vector2(-2.15503F, -0.1831776F),
                new Vector2(-2.106542F, -0.2370533F),
                new Vector2(-1.939527F, -0.2370533F),
                new Vector2(-1.874876F, -0.1670149F),
                },

                new Vector2[]
                {
                new Vector2(2.171193F, 0.07542606F),
                new Vector2(2.13348F, 0.1885651F),
                new Vector2(2.122705F, 0.2047279F),
                new Vector2(1.95569F, 0.2047279F),
                new Vector2(1.944915F, 0.1939527F),
                new Vector2(1.901814F, 0.1023639F),
                new Vector2(1.557009F, 0.005387576F),
                new Vector2(1.190654F, 0.01077515F),
                new Vector2(1.179879F, 0F),
                new Vector2(1.179879F, -0.1454646F),
                new Vector2(1.190654F, -0.1562397F),
                new Vector2(1.212205F, -0.1616273F),
                new Vector2(1.643211F, -0.1131391F),
                new Vector2(1.891039F, -0.1670149F),
                new Vector2(1.950302F, -0.2370533F),
                new Vector2(2.122705F, -0.2316658F),
                new Vector2(2.160418F, -0.1993403F),
                new Vector2(2.171193F, -0.1670149F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 6,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, 0.384f), new Vector2(-2.023998f, 0.266f), new Vector2(2.035999f, 0.266f),
                new Vector2(2.035999f, 0.384f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.1137255f, 0.8352942f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_6",
            propellerImageMenu = "Drones/Propellers/propellers_6",
            smallImagePath = "Drones/SmallBodies/smallBody_6",
        };

        // This is the last four-propeller body among the 400-point entries with isBought and
        // isDefaultPart set. The pairs sit at y 0.37 and 0.25, a gap of 0.12, a little wider than
        // the 0.118 of bodies 4–6, and the positive side is listed first. The negative-x polygon
        // has 19 points. Two of its consecutive points share x -1.169104 and differ in y by only
        // 0.010775, which leaves a very short edge. The positive-x polygon has 15 points and mixes
        // F and f suffixes even within a single Vector2; both are float literals. Body 8 uses the
        // same propellersColor.
        allDroneBodies[7] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.734799F, 0.02693788F),
                new Vector2(-1.62166F, 0.02693788F),
                new Vector2(-1.379219F, -0.04310061F),
                new Vector2(-1.196042F, -0.1562397F),
                new Vector2(-1.169104F, -0.1454646F),
                new Vector2(-1.174492F, -0.01077515F),
                new Vector2(-1.169104F, -0.005387576F),
                new Vector2(-1.169104F, 0.005387576F),
                new Vector2(-1.196042F, 0.02693788F),
                new Vector2(-1.497746F, 0.1508521F),
                new Vector2(-1.804838F, 0.2047279F),
                new Vector2(-2.090379F, 0.2047279F),
                new Vector2(-2.11193F, 0.1939527F),
                new Vector2(-2.149643F, 0.08620121F),
                new Vector2(-2.149643F, -0.17779F),
                new Vector2(-2.11193F, -0.2262782F),
                new Vector2(-1.97724F, -0.2316658F),
                new Vector2(-1.907202F, -0.1724024F),
                new Vector2(-1.912589F, -0.04310061F),
                },

                new Vector2[]
                {
                new Vector2(2.101155F, 0.2047279f),
                new Vector2(1.60011F, 0.17779f),
                new Vector2(1.174492F, 0.01077515f),
                new Vector2(1.174492f, -0.140077f),
                new Vector2(1.179879F, -0.1562397F),
                new Vector2(1.416932F, -0.02693788F),
                new Vector2(1.62166F, 0.02693788F),
                new Vector2(1.891039F, -0.0215503F),
                new Vector2(1.917977F, -0.03771303F),
                new Vector2(1.917977F, -0.1724024F),
                new Vector2(1.950302F, -0.2101155F),
                new Vector2(1.993403F, -0.2316658F),
                new Vector2(2.106542F, -0.2316658F),
                new Vector2(2.15503F, -0.1831776F),
                new Vector2(2.15503F, 0.04848818F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 7,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.035999f, 0.37f), new Vector2(2.035999f, 0.25f), new Vector2(-2.023998f, 0.25f),
                new Vector2(-2.023998f, 0.37f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.8627452f, 0.2196079f, 0.05882353f, 1f),
            imagePath = "Drones/Bodies/droneBody_7",
            propellerImageMenu = "Drones/Propellers/propellers_7",
            smallImagePath = "Drones/SmallBodies/smallBody_7",
        };

        // This is the first body with six propellers, three per side: two above, at y 0.45 and
        // 0.33, and one below, at y -0.206. The list runs negative 0.45, negative 0.33, positive
        // 0.33, positive 0.45, and then the two lower ones, positive first. Each polygon (16 and
        // 17 points) ends in a block with chamfered corners. On the negative side that block spans
        // x -2.13348 to -1.917977 and y -0.1023639 to 0.2747664. A sloped edge links each block
        // back to the inner end near x ±1.19. smallImagePath has no trailing comma, which C#
        // object initializers accept either way.
        allDroneBodies[8] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.901814F, 0.215503F),
                new Vector2(-1.917977F, 0.2639912F),
                new Vector2(-1.928752F, 0.2747664F),
                new Vector2(-2.122705F, 0.2747664F),
                new Vector2(-2.13348F, 0.2639912F),
                new Vector2(-2.13348F, -0.09158879F),
                new Vector2(-2.122705F, -0.1023639F),
                new Vector2(-1.928752F, -0.1023639F),
                new Vector2(-1.917977F, -0.09158879F),
                new Vector2(-1.917977F, 0.03232545F),
                new Vector2(-1.901814F, 0.04848818F),
                new Vector2(-1.206817F, -0.1616273F),
                new Vector2(-1.196042F, -0.1616273F),
                new Vector2(-1.185267F, -0.1508521F),
                new Vector2(-1.185267F, -0.01077515F),
                new Vector2(-1.196042F, 0F),
                },

                new Vector2[]
                {
                new Vector2(1.912589F, 0.04848818F),
                new Vector2(1.928752F, 0.03232545F),
                new Vector2(1.928752F, -0.09158879F),
                new Vector2(1.939527F, -0.1023639F),
                new Vector2(2.13348F, -0.1023639F),
                new Vector2(2.144255F, -0.09158879F),
                new Vector2(2.144255F, 0.2639912F),
                new Vector2(2.13348F, 0.2747664F),
                new Vector2(1.939527F, 0.2747664F),
                new Vector2(1.928752F, 0.2639912F),
                new Vector2(1.912589F, 0.215503F),
                new Vector2(1.901814F, 0.215503F),
                new Vector2(1.201429F, 0F),
                new Vector2(1.196042F, -0.01077515F),
                new Vector2(1.196042F, -0.1508521F),
                new Vector2(1.201429F, -0.1616273F),
                new Vector2(1.239142F, -0.1616273F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 8,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, 0.45f), new Vector2(-2.023998f, 0.33f), new Vector2(2.035999f, 0.33f),
                new Vector2(2.035999f, 0.45f), new Vector2(2.035999f, -0.206f), new Vector2(-2.023998f, -0.206f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.8627452f, 0.2196079f, 0.05882353f, 1f),
            imagePath = "Drones/Bodies/droneBody_8",
            propellerImageMenu = "Drones/Propellers/propellers_8",
            smallImagePath = "Drones/SmallBodies/smallBody_8"
        };

        // The six propellers come in a mixed order: the two lowest, at y -0.287, come first, then
        // positive 0.369, positive -0.151, negative -0.151 and negative 0.369. Each side therefore
        // has rotors at y 0.369, -0.151 and -0.287, and the bottom two are 0.136 apart. The
        // propeller scale's x drops to 0.2106144. The negative-x polygon has 19 points and the
        // positive-x polygon 16. Each ends in an outer block running from about y -0.1077515 to
        // 0.2693788. This is the last 400-point body that has isDefaultPart set.
        allDroneBodies[9] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.724024F, 0.1131391F),
                new Vector2(-1.891039F, 0.1993403F),
                new Vector2(-1.939527F, 0.2693788F),
                new Vector2(-2.095767F, 0.2693788F),
                new Vector2(-2.117317F, 0.2586036F),
                new Vector2(-2.13348F, 0.1993403F),
                new Vector2(-2.13348F, -0.03771303F),
                new Vector2(-2.117317F, -0.08620121F),
                new Vector2(-2.095767F, -0.1077515F),
                new Vector2(-1.95569F, -0.1077515F),
                new Vector2(-1.939527F, -0.09697636F),
                new Vector2(-1.917977F, -0.05926333F),
                new Vector2(-1.917977F, 0.03232545F),
                new Vector2(-1.24453F, -0.1454646F),
                new Vector2(-1.217592F, -0.1670149F),
                new Vector2(-1.196042F, -0.1670149F),
                new Vector2(-1.185267F, -0.1616273F),
                new Vector2(-1.185267F, -0.01616273F),
                new Vector2(-1.217592F, 0.005387576F),
                },

                new Vector2[]
                {
                new Vector2(1.815613F, -0.005387576F),
                new Vector2(1.907202F, 0.03771303F),
                new Vector2(1.93414F, -0.07542606F),
                new Vector2(1.95569F, -0.1077515F),
                new Vector2(2.101155F, -0.1077515F),
                new Vector2(2.11193F, -0.1023639F),
                new Vector2(2.13348F, -0.05926333F),
                new Vector2(2.138868F, 0.1831776F),
                new Vector2(2.106542F, 0.2693788F),
                new Vector2(1.950302F, 0.2693788F),
                new Vector2(1.761737F, 0.1293018F),
                new Vector2(1.680924F, 0.09697636F),
                new Vector2(1.190654F, -0.005387576F),
                new Vector2(1.190654F, -0.1670149F),
                new Vector2(1.212205F, -0.1670149F),
                new Vector2(1.309181F, -0.1131391F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 9,
            price = new Price { points = 400 },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, -0.287f), new Vector2(2.035999f, -0.287f), new Vector2(2.035999f, 0.369f),
                new Vector2(2.035999f, -0.151f), new Vector2(-2.023998f, -0.151f), new Vector2(-2.023998f, 0.369f)
            },
            propellerLocaScaleInGame = new Vector3(0.2106144f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.03921569f, 0.6862745f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_9",
            propellerImageMenu = "Drones/Propellers/propellers_9",
            smallImagePath = "Drones/SmallBodies/smallBody_9",
        };

        // The price rises to 600 points here. isDefaultPart is written before price; object
        // initializer members are assigned in the order written, and none of them reads another,
        // so the order has no effect. The six propellers are at y -0.149, 0.344 and -0.264 on the
        // negative side and -0.264, 0.344 and -0.149 on the positive side. The positive x of 2.016
        // is nearer the centre than the 2.035999 of bodies 5–9. The inner polygon edges reach x
        // -1.136778 and 1.142166, further in than the ±1.17 to 1.19 of earlier bodies. The
        // propeller scale's x is 0.2027164.
        allDroneBodies[10] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.44387F, 0.05926333F),
                new Vector2(-1.804838F, 0.08620121F),
                new Vector2(-1.874876F, 0.1185267F),
                new Vector2(-1.923365F, 0.2693788F),
                new Vector2(-2.106542F, 0.2693788F),
                new Vector2(-2.128093F, 0.2047279F),
                new Vector2(-2.128093F, -0.03232545F),
                new Vector2(-2.095767F, -0.1185267F),
                new Vector2(-1.923365F, -0.1077515F),
                new Vector2(-1.912589F, -0.04310061F),
                new Vector2(-1.653986F, -0.04848818F),
                new Vector2(-1.449258F, -0.09158879F),
                new Vector2(-1.341506F, -0.1670149F),
                new Vector2(-1.136778F, -0.1724024F),
                new Vector2(-1.136778F, -0.0215503F),
                new Vector2(-1.260693F, -0.005387576F),
                },

                new Vector2[]
                {
                new Vector2(1.950302F, -0.1185267F),
                new Vector2(2.122705F, -0.1077515F),
                new Vector2(2.13348F, -0.04848818F),
                new Vector2(2.13348F, 0.1993403F),
                new Vector2(2.106542F, 0.2693788F),
                new Vector2(1.923365F, 0.2693788F),
                new Vector2(1.901814F, 0.1670149F),
                new Vector2(1.858714F, 0.08620121F),
                new Vector2(1.815613F, 0.09158879F),
                new Vector2(1.481583F, 0.07003848F),
                new Vector2(1.147554F, -0.03232545F),
                new Vector2(1.142166F, -0.1724024F),
                new Vector2(1.352282F, -0.1670149F),
                new Vector2(1.460033F, -0.09158879F),
                new Vector2(1.917977F, -0.04310061F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 10,
            isDefaultPart = true,
            price = new Price { points = 600 },
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, -0.149f), new Vector2(-2.023998f, 0.344f),
                new Vector2(-2.023998f, -0.264f), new Vector2(2.016f, -0.2639999f), new Vector2(2.016f, 0.3439999f),
                new Vector2(2.016f, -0.1490002f),
            },
            propellerLocaScaleInGame = new Vector3(0.2027164f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.7764707f, 0f, 0.6156863f, 1f),
            imagePath = "Drones/Bodies/droneBody_10",
            propellerImageMenu = "Drones/Propellers/propellers_10",
            smallImagePath = "Drones/SmallBodies/smallBody_10",
        };

        // This 600-point body, with isBought and isDefaultPart set, has the largest polygons of
        // bodies 0–15: 20 points on the negative side and 18 on the positive. Both polygons span y
        // -0.1724024 to 0.1885651. The six propellers start with the lower pair at y -0.21,
        // positive then negative. They continue with the positive side at 0.364 and 0.244, and end
        // with the negative side at 0.364 and 0.244. The upper pairs are therefore 0.12 apart, the
        // same gap as in body 7. The propeller scale repeats bodies 4–9's (0.237312, 0.5410297,
        // 0.2030911), and propellersColor is (0.7941176, 0.4333015, 0.0467128).
        allDroneBodies[11] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.233755F, -0.1562397F),
                new Vector2(-1.212205F, -0.1724024F),
                new Vector2(-1.174492F, -0.1724024F),
                new Vector2(-1.169104F, -0.1670149F),
                new Vector2(-1.169104F, -0.01616273F),
                new Vector2(-1.179879F, -0.005387576F),
                new Vector2(-1.573172F, 0.07003848F),
                new Vector2(-1.93414F, 0.1346894F),
                new Vector2(-1.928752F, 0.17779F),
                new Vector2(-1.939527F, 0.1885651F),
                new Vector2(-2.101155F, 0.1885651F),
                new Vector2(-2.11193F, 0.17779F),
                new Vector2(-2.11193F, 0.1670149F),
                new Vector2(-2.101155F, 0.1454646F),
                new Vector2(-2.106542F, -0.1670149F),
                new Vector2(-2.090379F, -0.1724024F),
                new Vector2(-1.944915F, -0.1724024F),
                new Vector2(-1.93414F, -0.1616273F),
                new Vector2(-1.93414F, -0.07542606F),
                new Vector2(-1.837163F, -0.03771303F),
                },

                new Vector2[]
                {
                new Vector2(1.944915F, -0.07542606F),
                new Vector2(1.944915F, -0.1616273F),
                new Vector2(1.95569F, -0.1724024F),
                new Vector2(2.101155F, -0.1724024F),
                new Vector2(2.11193F, -0.1616273F),
                new Vector2(2.117317F, -0.04310061F),
                new Vector2(2.11193F, -0.03771303F),
                new Vector2(2.122705F, 0.17779F),
                new Vector2(2.11193F, 0.1885651F),
                new Vector2(1.950302F, 0.1885651F),
                new Vector2(1.939527F, 0.17779F),
                new Vector2(1.944915F, 0.1346894F),
                new Vector2(1.190654F, -0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1724024F),
                new Vector2(1.228367F, -0.1724024F),
                new Vector2(1.745575F, -0.03771303F),
                new Vector2(1.842551F, -0.03771303F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 11,
            isDefaultPart = true,
            price = new Price { points = 600 },
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.035999f, -0.21f), new Vector2(-2.023998f, -0.21f), new Vector2(2.035999f, 0.364f),
                new Vector2(2.035999f, 0.244f), new Vector2(-2.023998f, 0.364f), new Vector2(-2.023998f, 0.244f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.7941176f, 0.4333015f, 0.0467128f, 1f),
            imagePath = "Drones/Bodies/droneBody_11",
            propellerImageMenu = "Drones/Propellers/propellers_11",
            smallImagePath = "Drones/SmallBodies/smallBody_11",
        };

        // This is the first jet body: 600 points, with isBought and isDefaultPart set.
        // isUsingPropellers is false, and the propeller coordinates, scale and colour are not set.
        // Instead come two engine positions at y -0.4799995 (x -1.377 and 1.39), two rotation
        // triples, jetFlameSize and two engine polygons. The body polygons shrink to four points
        // each, near x ±1.04 to 1.19. Each engine polygon has four points, spanning about x 1.13
        // to 1.90 on either side and y -0.43 to 0.40. The two rotation triples differ mostly in
        // their first value, 78.7393 against 87.9501. The int literal 1 for jetFlameSize converts
        // implicitly; other jet entries give floats such as 0.7f.
        allDroneBodies[12] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.041233F, -0.0181694F),
                new Vector2(-1.057053F, 0.115797F),
                new Vector2(-1.162312F, 0.1017208F),
                new Vector2(-1.145626F, -0.03440285F),
                },

                new Vector2[]
                {
                new Vector2(1.183865F, -0.06006813F),
                new Vector2(1.190617F, 0.07577324F),
                new Vector2(1.081146F, 0.08754158F),
                new Vector2(1.07423F, -0.0477314F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 12,
            isDefaultPart = true,
            price = new Price { points = 600 },
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.377f, -0.4799995f), new Vector2(1.39f, -0.4799995f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(78.7393f, 90f, -90f), new Vector3(87.9501f, 90.0001f, -89.9999f)
            },
            jetFlameSize = 1,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.859791f, 0.2915096F), new Vector2(-1.203938f, 0.3975792F),
                    new Vector2(-1.13031f, -0.3248825F), new Vector2(-1.697754f, -0.4311562F),

                }, new Vector2[]
                {
                    new Vector2(1.22805f, 0.4036865F), new Vector2(1.89571f, 0.2972107F), new Vector2(1.721371f, -0.4193478F),
                    new Vector2(1.177544f, -0.3366909F),

                }
            },
            imagePath = "Drones/Bodies/droneBody_12",
            propellerImageMenu = "Drones/Propellers/propellers_12",
            smallImagePath = "Drones/SmallBodies/smallBody_12",
        };

        // This jet body costs 1000 points and still has isBought and isDefaultPart set. Its engine
        // positions list the positive side first: (1.54, -0.4300003), then (-1.53, -0.4300003). By
        // contrast, jetEnginesColliderPoints lists the negative-side polygon first. Its rotation
        // triples, (90, 90.0001, 0) and (90, 90, 0), differ by only 0.0001. Each engine polygon
        // has eight points, the most of any jet body, and together they span y from -0.395731 to
        // 0.3149204. The body polygons have four points on the positive side and six on the
        // negative. jetFlameSize is 1f.
        allDroneBodies[13] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.314569F, 0.0215503F),
                new Vector2(1.174492F, 0.005387576F),
                new Vector2(1.174492F, -0.17779F),
                new Vector2(1.320942F, -0.1885643F),
                },

                new Vector2[]
                {
                new Vector2(-1.179878F, -0.1584644F),
                new Vector2(-1.169104F, -0.005387576F),
                new Vector2(-1.174492F, 0.005387576F),
                new Vector2(-1.293018F, 0.0215503F),
                new Vector2(-1.309181F, 0.01616273F),
                new Vector2(-1.298406F, -0.1670149F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 13,
            isDefaultPart = true,
            price = new Price { points = 1000 },
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(1.54f, -0.4300003f), new Vector2(-1.53f, -0.4300003f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, 90.0001f, 0f), new Vector3(90f, 90f, 0f)
            },
            jetFlameSize = 1f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.764469f, -0.1994953F), new Vector2(-1.794849f, 0.2915096F),
                    new Vector2(-1.310211f, 0.3149204F), new Vector2(-1.324448f, -0.1934662F),
                    new Vector2(-1.400074f, -0.1978188F), new Vector2(-1.431419f, -0.3721161F),
                    new Vector2(-1.636883f, -0.381094F), new Vector2(-1.674137f, -0.2304173F),

                }, new Vector2[]
                {
                new Vector2(1.386395f, -0.222641F), new Vector2(1.323532f, -0.198904F), new Vector2(1.322514f, 0.3092194F),
                new Vector2(1.777626f, 0.2972107F), new Vector2(1.779163f, -0.1586628F), new Vector2(1.687904f, -0.239378F),
                new Vector2(1.662331f, -0.395731F), new Vector2(1.38419f, -0.3780193F),

                }
            },
            imagePath = "Drones/Bodies/droneBody_13",
            propellerImageMenu = "Drones/Propellers/propellers_13",
            smallImagePath = "Drones/SmallBodies/smallBody_13",
        };

        // This is a 1000-point jet body whose engines sit higher than body 12's, at y -0.2399998
        // (x -1.584 and 1.567). Its rotation triples are (69.3269, -90, -180) for the negative-x
        // engine and (65.4648, 90.0001, 0) for the positive-x engine, so the two sides differ in
        // their second and third values. The engine polygons have five points on the negative side
        // and four on the positive. They reach y 0.4893475 and 0.5051937, the highest values of
        // any polygon in the array. Each body polygon has six points. jetFlameSize is 1f.
        allDroneBodies[14] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.309181F, -0.1239142F),
                new Vector2(-1.196042F, -0.1670149F),
                new Vector2(-1.185267F, -0.1508521F),
                new Vector2(-1.179879F, -0.02693788F),
                new Vector2(-1.185267F, -0.01077515F),
                new Vector2(-1.239142F, -0.01077515F),
                },

                new Vector2[]
                {
                new Vector2(1.256935F, -0.01616287F),
                new Vector2(1.190654F, -0.01616273F),
                new Vector2(1.179879F, -0.02693788F),
                new Vector2(1.179879F, -0.1508521F),
                new Vector2(1.190654F, -0.1724024F),
                new Vector2(1.282243F, -0.140077F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 14,
            isDefaultPart = true,
            price = new Price { points = 1000 },
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.584f, -0.2399998f), new Vector2(1.567f, -0.2399998f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(69.3269f, -90f, -180f), new Vector3(65.4648f, 90.0001f, 0f)
            },
            jetFlameSize = 1f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.734032f, -0.1132584F), new Vector2(-1.652248f, 0.3371315F),
                new Vector2(-1.525993f, 0.4893475F), new Vector2(-1.137737f, 0.3605747F),
                new Vector2(-1.344734f, -0.244194F),

                }, new Vector2[]
                {
                new Vector2(1.343822f, -0.2344131F), new Vector2(1.129749f, 0.3802376F), new Vector2(1.554424f, 0.5051937F),
                new Vector2(1.784233f, -0.08764458F),

                }
            },
            imagePath = "Drones/Bodies/droneBody_14",
            propellerImageMenu = "Drones/Propellers/propellers_14",
            smallImagePath = "Drones/SmallBodies/smallBody_14",
        };

        // This is the last entry with isBought and isDefaultPart set: a 1000-point jet body.
        // jetFlameSize is 0.7f, smaller than the 1 of bodies 12–14. The engine positions list
        // positive x first: (1.504002, -0.3500004), then (-1.508, -0.3500004). The triple listed
        // with the negative-x position ends in -90, -180 and the positive-x one in 90.0001, 0, as
        // in body 14 despite the reversed order. Each engine polygon has five points, and the
        // negative one ends at (-1.344734, -0.244194), the same closing point as in body 14. Each
        // body polygon has four points.
        allDroneBodies[15] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.185267F, -0.1454646F),
                new Vector2(-1.185267F, 0F),
                new Vector2(-1.26608F, -0.01077515F),
                new Vector2(-1.293018F, -0.140077F),
                },

                new Vector2[]
                {
                new Vector2(1.287631F, -0.005387576F),
                new Vector2(1.185267F, -0.0215503F),
                new Vector2(1.185267F, -0.140077F),
                new Vector2(1.325344F, -0.1346894F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 15,
            isDefaultPart = true,
            price = new Price { points = 1000 },
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(1.504002f, -0.3500004f), new Vector2(-1.508f, -0.3500004f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(76.1796f, 90.0001f, 0f), new Vector3(77.932f, -90f, -180f)
            },
            jetFlameSize = 0.7f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.607914f, -0.2206917F), new Vector2(-1.535336f, 0.3585587F),
                    new Vector2(-1.263855f, 0.421299F), new Vector2(-1.240143f, 0.2133827F),
                    new Vector2(-1.344734f, -0.244194F),

                }, new Vector2[]
                {
                    new Vector2(1.371849f, -0.2671108F), new Vector2(1.249363f, 0.2221375F), new Vector2(1.265209f, 0.4222775F),
                    new Vector2(1.540413f, 0.3837471F), new Vector2(1.611404f, -0.2231045F)
                }
            },
            imagePath = "Drones/Bodies/droneBody_15",
            propellerImageMenu = "Drones/Propellers/propellers_15",
            smallImagePath = "Drones/SmallBodies/smallBody_15",
        };

        // This is the first entry with both isBought and isDefaultPart false, priced at 400
        // points. It has four propellers: on the positive side at x 2.037, y 0.308 and 0.419, then
        // on the negative side at x -2.048, y 0.419 and 0.308. The midpoint of 2.037 and -2.048 is
        // -0.0055, which puts the offset on the negative side, the reverse of bodies 4–7. The
        // scale (0.2254464, 0.3516692, 0.2030911) is the last to use z 0.2030911; from body 17
        // onward, the propeller scale's z is 0.1828343. The polygons have 18 and 19 points and use
        // lowercase f on every x.
        allDroneBodies[16] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.363057f, -0.08620121F),
                new Vector2(-1.190654f, -0.1724024F),
                new Vector2(-1.179879f, -0.1562397F),
                new Vector2(-1.179879f, -0.03232545F),
                new Vector2(-1.196042f, -0.005387576F),
                new Vector2(-1.912589f, 0.2101155F),
                new Vector2(-1.928752f, 0.2424409F),
                new Vector2(-1.95569f, 0.2693788F),
                new Vector2(-2.106542f, 0.2693788F),
                new Vector2(-2.117317f, 0.2639912F),
                new Vector2(-2.144255f, 0.1993403F),
                new Vector2(-2.144255f, -0.02693788F),
                new Vector2(-2.095767f, -0.1454646F),
                new Vector2(-2.063442f, -0.1885651F),
                new Vector2(-1.998791f, -0.1885651F),
                new Vector2(-1.93414f, -0.08620121F),
                new Vector2(-1.874876f, -0.03232545F),
                new Vector2(-1.740187f, -0.0215503F),
                },

                new Vector2[]
                {
                new Vector2(2.149643f, 0.1885651f),
                new Vector2(2.117317f, 0.2693788f),
                new Vector2(1.950302f, 0.2693788f),
                new Vector2(1.901814f, 0.2047279f),
                new Vector2(1.788675f, 0.140077f),
                new Vector2(1.190654f, 0.005387576f),
                new Vector2(1.179879f, -0.03232545f),
                new Vector2(1.179879f, -0.1562397f),
                new Vector2(1.190654f, -0.1670149f),
                new Vector2(1.201429f, -0.1670149f),
                new Vector2(1.740187f, -0.0215503f),
                new Vector2(1.912589f, -0.03771303f),
                new Vector2(1.939527f, -0.07003848f),
                new Vector2(1.97724f, -0.1562397f),
                new Vector2(2.020341f, -0.1885651f),
                new Vector2(2.052666f, -0.1885651f),
                new Vector2(2.095767f, -0.1508521f),
                new Vector2(2.13348f, -0.09158879f),
                new Vector2(2.149643f, -0.03232545f),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 16,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.037f, 0.308f), new Vector2(2.037f, 0.419f), new Vector2(-2.048f, 0.419f), new Vector2(-2.048f, 0.308f)
            },
            propellerLocaScaleInGame = new Vector3(0.2254464f, 0.3516692f, 0.2030911f),
            propellersColor = new Color(0.8980393f, 0.007843138f, 0.7372549f, 1f),
            imagePath = "Drones/Bodies/droneBody_16",
            propellerImageMenu = "Drones/Propellers/propellers_16",
            smallImagePath = "Drones/SmallBodies/smallBody_16",
        };

        // This 400-point body has isBought and isDefaultPart false and two propellers, at (-2.025,
        // 0.254) and (2.022, 0.2539997). It introduces the scale (0.2029597, 0.5184206,
        // 0.1828343), which bodies 18 and 19 repeat exactly. The negative-x polygon has 13 points
        // and the positive-x polygon 14. In the positive polygon, (1.93414, -0.01077515) is
        // followed by (1.923365, -0.2101155), an almost vertical drop of 0.199 at x ≈ 1.93.
        // propellersColor is (0.09803922, 0.7686275, 0), and its red matches body 3's.
        allDroneBodies[17] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.179879F, -0.17779F),
                new Vector2(-1.179879F, -0.005387576F),
                new Vector2(-1.567785F, 0.005387576F),
                new Vector2(-1.923365F, 0.1670149F),
                new Vector2(-1.917977F, 0.1885651F),
                new Vector2(-1.928752F, 0.1993403F),
                new Vector2(-2.11193F, 0.1993403F),
                new Vector2(-2.122705F, 0.1939527F),
                new Vector2(-2.122705F, -0.1670149F),
                new Vector2(-2.095767F, -0.215503F),
                new Vector2(-1.939527F, -0.215503F),
                new Vector2(-1.912589F, -0.1562397F),
                new Vector2(-1.944915F, -0.005387576F),
                },

                new Vector2[]
                {
                new Vector2(2.122705F, 0.1939527f),
                new Vector2(2.117317F, 0.1993403f),
                new Vector2(1.912589F, 0.1993403f),
                new Vector2(1.842551F, 0.1293018f),
                new Vector2(1.605498F, 0.005387576f),
                new Vector2(1.190654F, -0.005387576f),
                new Vector2(1.179879F, -0.01616273f),
                new Vector2(1.179879F, -0.1454646f),
                new Vector2(1.196042F, -0.1616273f),
                new Vector2(1.93414F, -0.01077515f),
                new Vector2(1.923365F, -0.2101155f),
                new Vector2(1.928752F, -0.215503f),
                new Vector2(2.117317F, -0.215503f),
                new Vector2(2.122705F, -0.1939527f),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 17,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025f, 0.254f), new Vector2(2.022f, 0.2539997f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.5184206f, 0.1828343f),
            propellersColor = new Color(0.09803922f, 0.7686275f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_17",
            propellerImageMenu = "Drones/Propellers/propellers_17",
            smallImagePath = "Drones/SmallBodies/smallBody_17",
        };

        // Much of body 17's outline returns here. The negative-x polygon repeats body 17's points
        // from (-1.567785, 0.005387576) through (-2.095767, -0.215503). The positive-x polygon
        // repeats body 17's run from (2.122705, 0.1939527) to (1.196042, -0.1616273). Each polygon
        // then adds its own lower points. The polygon order is positive first, the reverse of body
        // 17. Each entry has its own literals, so editing one outline leaves the other unchanged.
        // There are two propellers at y 0.252, listed positive x (2.021999) first, and the scale
        // repeats body 17's.
        allDroneBodies[18] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.106542F, -0.05926333F),
                new Vector2(2.122705F, 0.1939527F),
                new Vector2(2.117317F, 0.1993403F),
                new Vector2(1.912589F, 0.1993403F),
                new Vector2(1.842551F, 0.1293018F),
                new Vector2(1.605498F, 0.005387576F),
                new Vector2(1.190654F, -0.005387576F),
                new Vector2(1.179879F, -0.01616273F),
                new Vector2(1.179879F, -0.1454646F),
                new Vector2(1.196042F, -0.1616273F),
                new Vector2(1.648598F, -0.09697636F),
                new Vector2(1.939527F, -0.215503F),
                new Vector2(2.095767F, -0.215503F),
                new Vector2(2.106542F, -0.2047279F),
                new Vector2(2.122705F, -0.17779F),
                },

                new Vector2[]
                {
                new Vector2(-1.179879F, -0.1508521F),
                new Vector2(-1.179879F, -0.01616273F),
                new Vector2(-1.190654F, -0.005387576F),
                new Vector2(-1.567785F, 0.005387576F),
                new Vector2(-1.923365F, 0.1670149F),
                new Vector2(-1.917977F, 0.1885651F),
                new Vector2(-1.928752F, 0.1993403F),
                new Vector2(-2.11193F, 0.1993403F),
                new Vector2(-2.122705F, 0.1939527F),
                new Vector2(-2.122705F, -0.1670149F),
                new Vector2(-2.095767F, -0.215503F),
                new Vector2(-1.944915F, -0.215503F),
                new Vector2(-1.675536F, -0.1131391F),
                new Vector2(-1.185267F, -0.1616273F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 18,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.252f), new Vector2(-2.025002f, 0.252f), 
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.5184206f, 0.1828343f),
            propellersColor = new Color(0.02638411f, 0.7644871f, 0.8970588f, 1f),
            imagePath = "Drones/Bodies/droneBody_18",
            propellerImageMenu = "Drones/Propellers/propellers_18",
            smallImagePath = "Drones/SmallBodies/smallBody_18",
        };

        // The four propellers sit on two levels, y 0.26 and -0.25, one of each per side. The list
        // goes round the body: (-2.025002, 0.26), (2.021999, 0.26), (2.021999, -0.25), (-2.025002,
        // -0.25). Both polygons have 15 points and reach down to y -0.215503, so the lower rotors
        // sit 0.034497 below the lowest collision point. propellersColor (0.02638411, 0.4286959,
        // 0.8970588) keeps body 18's red and blue and changes only the green. The scale repeats
        // body 17's.
        allDroneBodies[19] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.122705F, 0.1939527F),
                new Vector2(2.11193F, 0.1993403F),
                new Vector2(1.93414F, 0.1993403F),
                new Vector2(1.917977F, 0.1939527F),
                new Vector2(1.944915F, 0F),
                new Vector2(1.196042F, 0F),
                new Vector2(1.185267F, -0.01077515F),
                new Vector2(1.185267F, -0.1454646F),
                new Vector2(1.196042F, -0.1562397F),
                new Vector2(1.60011F, -0.09697636F),
                new Vector2(1.912589F, -0.1346894F),
                new Vector2(1.939527F, -0.215503F),
                new Vector2(2.117317F, -0.215503F),
                new Vector2(2.122705F, 0.02693788F),
                new Vector2(2.106542F, 0.05926333F),
                },

                new Vector2[]
                {
                new Vector2(-1.185267F, -0.1616273F),
                new Vector2(-1.179879F, -0.1454646F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.190654F, 0F),
                new Vector2(-1.842551F, 0.005387576F),
                new Vector2(-1.939527F, 0.07542606F),
                new Vector2(-1.907202F, 0.1616273F),
                new Vector2(-1.917977F, 0.1993403F),
                new Vector2(-2.106542F, 0.1993403F),
                new Vector2(-2.117317F, 0.1939527F),
                new Vector2(-2.106542F, 0.02693788F),
                new Vector2(-2.117317F, 0.0215503F),
                new Vector2(-2.11193F, -0.215503F),
                new Vector2(-1.928752F, -0.215503F),
                new Vector2(-1.917977F, -0.1454646F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 19,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025002f, 0.26f), new Vector2(2.021999f, 0.26f), new Vector2(2.021999f, -0.25f),
                new Vector2(-2.025002f, -0.25f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.5184206f, 0.1828343f),
            propellersColor = new Color(0.02638411f, 0.4286959f, 0.8970588f, 1f),
            imagePath = "Drones/Bodies/droneBody_19",
            propellerImageMenu = "Drones/Propellers/propellers_19",
            smallImagePath = "Drones/SmallBodies/smallBody_19",
        };

        // There are two propellers at y 0.299, listed x 2.021999 then -2.025002; bodies 18, 19,
        // 21, 22 and 24 use the same x pair. The propeller scale's y is 0.9331581, the largest y
        // in any propellerLocaScaleInGame here, and only body 21 repeats it. The negative-x
        // polygon has 19 points and the positive-x polygon 16. Both tops sit at y 0.1993403, the
        // same top as bodies 0 and 1. propellersColor is (0.4901961, 0.8901961, 0.09803922). The
        // price is 400 points, with isBought and isDefaultPart false.
        allDroneBodies[20] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.201429F, 0.01077515F),
                new Vector2(-1.702474F, -0.05926333F),
                new Vector2(-1.907202F, 0.01616273F),
                new Vector2(-1.928752F, 0.08620121F),
                new Vector2(-1.928752F, 0.1885651F),
                new Vector2(-1.939527F, 0.1993403F),
                new Vector2(-2.090379F, 0.1993403F),
                new Vector2(-2.11193F, 0.1831776F),
                new Vector2(-2.117317F, 0.1724024F),
                new Vector2(-2.117317F, 0.04310061F),
                new Vector2(-2.101155F, -0.01616273F),
                new Vector2(-2.058054F, -0.08620121F),
                new Vector2(-1.95569F, -0.1724024F),
                new Vector2(-1.917977F, -0.1885651F),
                new Vector2(-1.745575F, -0.1831776F),
                new Vector2(-1.557009F, -0.1293018F),
                },

                new Vector2[]
                {
                new Vector2(2.122705F, 0.07542606F),
                new Vector2(2.122705F, 0.1831776F),
                new Vector2(2.095767F, 0.1993403F),
                new Vector2(1.944915F, 0.1993403F),
                new Vector2(1.928752F, 0.1939527F),
                new Vector2(1.93414F, 0.09697636F),
                new Vector2(1.917977F, 0.0215503F),
                new Vector2(1.79945F, -0.05926333F),
                new Vector2(1.201429F, 0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.17779F),
                new Vector2(1.562397F, -0.1293018F),
                new Vector2(1.788675F, -0.1885651F),
                new Vector2(1.917977F, -0.1831776F),
                new Vector2(2.041891F, -0.1077515F),
                new Vector2(2.095767F, -0.02693788F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 20,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.299f), new Vector2(-2.025002f, 0.299f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.9331581f, 0.1828343f),
            propellersColor = new Color(0.4901961f, 0.8901961f, 0.09803922f, 1f),
            imagePath = "Drones/Bodies/droneBody_20",
            propellerImageMenu = "Drones/Propellers/propellers_20",
            smallImagePath = "Drones/SmallBodies/smallBody_20",
        };

        // There are two propellers at y 0.28, at x -2.025002 and 2.021999, and they reuse body
        // 20's tall scale. The outer columns of both polygons reach down to y -0.4040682. Bodies
        // 24 and 28 share that value, the lowest y in any body colliderPoints array, though body
        // 12's engine polygons go lower. The positive-x polygon has 18 points and the negative-x
        // polygon 17. propellersColor (0.9686275, 0.01176471, 0.01176471) has equal green and
        // blue. The price is 400 points, with isBought and isDefaultPart false.
        allDroneBodies[21] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.11193F, 0.1993403F),
                new Vector2(1.944915F, 0.1993403F),
                new Vector2(1.93414F, 0.1885651F),
                new Vector2(1.928752F, 0F),
                new Vector2(1.804838F, -0.05926333F),
                new Vector2(1.201429F, 0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1616273F),
                new Vector2(1.190654F, -0.17779F),
                new Vector2(1.503134F, -0.1239142F),
                new Vector2(1.810225F, -0.1939527F),
                new Vector2(1.928752F, -0.1885651F),
                new Vector2(1.93414F, -0.3448049F),
                new Vector2(1.961078F, -0.4040682F),
                new Vector2(2.074217F, -0.4040682F),
                new Vector2(2.11193F, -0.3663552F),
                new Vector2(2.122705F, -0.3340297F),
                new Vector2(2.122705F, 0.1885651F),
                },

                new Vector2[]
                {
                new Vector2(-1.476196F, -0.1239142F),
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.201429F, 0.005387576F),
                new Vector2(-1.702474F, -0.05926333F),
                new Vector2(-1.928752F, 0.01077515F),
                new Vector2(-1.928752F, 0.1885651F),
                new Vector2(-1.939527F, 0.1993403F),
                new Vector2(-2.101155F, 0.1993403F),
                new Vector2(-2.11193F, 0.1885651F),
                new Vector2(-2.11193F, -0.3286421F),
                new Vector2(-2.095767F, -0.3663552F),
                new Vector2(-2.090379F, -0.4040682F),
                new Vector2(-1.939527F, -0.4040682F),
                new Vector2(-1.928752F, -0.1885651F),
                new Vector2(-1.79945F, -0.1939527F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 21,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025002f, 0.28f), new Vector2(2.021999f, 0.28f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.9331581f, 0.1828343f),
            propellersColor = new Color(0.9686275f, 0.01176471f, 0.01176471f, 1f),
            imagePath = "Drones/Bodies/droneBody_21",
            propellerImageMenu = "Drones/Propellers/propellers_21",
            smallImagePath = "Drones/SmallBodies/smallBody_21",
        };

        // There are two propellers at y 0.329, with a scale y of 0.6065534. The outer ends reach y
        // 0.2532161 and x 2.15503 and -2.149643. The positive-x polygon has 19 points and the
        // negative-x polygon 16. The negative polygon's run (-1.185267, 0.005387576), (-1.605498,
        // -0.04310061), (-1.821001, 0.0215503), (-1.939527, 0.2532161) appears again in bodies 27
        // and 31. Its closing run from (-1.664761, -0.1670149) also recurs in body 27.
        // propellersColor is (0.9117647, 0.5322232, 0.006704159).
        allDroneBodies[22] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.917977F, -0.09697636F),
                new Vector2(1.93414F, -0.1508521F),
                new Vector2(1.944915F, -0.1616273F),
                new Vector2(2.101155F, -0.1616273F),
                new Vector2(2.11193F, -0.1508521F),
                new Vector2(2.15503F, 0.17779F),
                new Vector2(2.106542F, 0.2532161F),
                new Vector2(1.939527F, 0.2532161F),
                new Vector2(1.907202F, 0.215503F),
                new Vector2(1.858714F, 0.05926333F),
                new Vector2(1.750962F, -0.01616273F),
                new Vector2(1.411545F, -0.03771303F),
                new Vector2(1.185267F, 0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1616273F),
                new Vector2(1.190654F, -0.1724024F),
                new Vector2(1.562397F, -0.1885651F),
                new Vector2(1.772512F, -0.1346894F),
                new Vector2(1.858714F, -0.08620121F),
                },

                new Vector2[]
                {
                new Vector2(-1.185267F, 0.005387576F),
                new Vector2(-1.605498F, -0.04310061F),
                new Vector2(-1.821001F, 0.0215503F),
                new Vector2(-1.939527F, 0.2532161F),
                new Vector2(-2.101155F, 0.2532161F),
                new Vector2(-2.144255F, 0.1993403F),
                new Vector2(-2.149643F, 0.17779F),
                new Vector2(-2.106542F, -0.1562397F),
                new Vector2(-2.095767F, -0.1616273F),
                new Vector2(-1.939527F, -0.1616273F),
                new Vector2(-1.928752F, -0.1508521F),
                new Vector2(-1.896427F, -0.08081364F),
                new Vector2(-1.664761F, -0.1670149F),
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.179879F, -0.1616273F),
                new Vector2(-1.179879F, -0.01077515F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 22,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.329f), new Vector2(-2.025002f, 0.329f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.6065534f, 0.1828343f),
            propellersColor = new Color(0.9117647f, 0.5322232f, 0.006704159f, 1f),
            imagePath = "Drones/Bodies/droneBody_22",
            propellerImageMenu = "Drones/Propellers/propellers_22",
            smallImagePath = "Drones/SmallBodies/smallBody_22",
        };

        // There are four propellers: the upper two at y 0.423 and the lower two at y -0.136 and
        // -0.1360016. The lower negative-side one uses x -2.032 rather than the -2.025002 of the
        // upper one, so that side's two rotors are 0.006998 apart horizontally. Both polygons rise
        // to y 0.3340297. The negative-x polygon (19 points) starts with two points at x -1.282243
        // whose y values are ±0.005387576. The propeller scale's y is 0.8643377, and
        // propellersColor is (0.003921569, 0.9490197, 0.9529412).
        allDroneBodies[23] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.874876F, 0F),
                new Vector2(1.93414F, -0.07542606F),
                new Vector2(1.944915F, -0.08081364F),
                new Vector2(2.101155F, -0.08081364F),
                new Vector2(2.11193F, -0.07003848F),
                new Vector2(2.15503F, 0.2532161F),
                new Vector2(2.101155F, 0.3340297F),
                new Vector2(1.944915F, 0.3340297F),
                new Vector2(1.917977F, 0.3232546F),
                new Vector2(1.853326F, 0.1454646F),
                new Vector2(1.713249F, 0.04848818F),
                new Vector2(1.486971F, 0F),
                new Vector2(1.179879F, 0.01616273F),
                new Vector2(1.179879F, -0.1616273F),
                new Vector2(1.196042F, -0.1670149F),
                new Vector2(1.470808F, -0.1562397F),
                },

                new Vector2[]
                {
                new Vector2(-1.282243F, 0.005387576F),
                new Vector2(-1.282243F, -0.005387576F),
                new Vector2(-1.486971F, 0F),
                new Vector2(-1.794063F, 0.08620121F),
                new Vector2(-1.880264F, 0.1885651F),
                new Vector2(-1.896427F, 0.2801539F),
                new Vector2(-1.928752F, 0.3340297F),
                new Vector2(-2.117317F, 0.3340297F),
                new Vector2(-2.149643F, 0.2586036F),
                new Vector2(-2.106542F, -0.07003848F),
                new Vector2(-2.095767F, -0.08081364F),
                new Vector2(-1.939527F, -0.08081364F),
                new Vector2(-1.928752F, -0.07003848F),
                new Vector2(-1.896427F, -0.005387576F),
                new Vector2(-1.330731F, -0.1670149F),
                new Vector2(-1.190654F, -0.1670149F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.005387576F),
                new Vector2(-1.185267F, 0.01077515F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 23,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025002f, 0.423f), new Vector2(2.021999f, 0.423f), new Vector2(2.021999f, -0.136f),
                new Vector2(-2.032f, -0.1360016f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.8643377f, 0.1828343f),
            propellersColor = new Color(0.003921569f, 0.9490197f, 0.9529412f, 1f),
            imagePath = "Drones/Bodies/droneBody_23",
            propellerImageMenu = "Drones/Propellers/propellers_23",
            smallImagePath = "Drones/SmallBodies/smallBody_23",
        };

        // The negative-x polygon has 22 points, the most of any single polygon in the array; the
        // positive-x polygon has 19. Both polygons reach down to y -0.4040682, as in body 21. The
        // inner edge on the negative side sits at x -1.174492. There are two propellers at y 0.291
        // (x 2.021999 and -2.025002), with a scale y of 0.6374494. propellersColor (0.9921569,
        // 0.003921569, 0.003921569) has equal green and blue, both close to 0. The price is 400
        // points, with isBought and isDefaultPart false.
        allDroneBodies[24] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.106542F, 0.1993403F),
                new Vector2(1.944915F, 0.1993403F),
                new Vector2(1.93414F, 0.1885651F),
                new Vector2(1.917977F, -0.1185267F),
                new Vector2(1.794063F, 0.01616273F),
                new Vector2(1.573172F, 0.07003848F),
                new Vector2(1.330731F, 0.05387576F),
                new Vector2(1.179879F, -0.005387576F),
                new Vector2(1.179879F, -0.1562397F),
                new Vector2(1.212205F, -0.1670149F),
                new Vector2(1.540847F, -0.05926333F),
                new Vector2(1.702474F, -0.07542606F),
                new Vector2(1.864101F, -0.1831776F),
                new Vector2(1.93414F, -0.35558F),
                new Vector2(1.993403F, -0.4040682F),
                new Vector2(2.047279F, -0.4040682F),
                new Vector2(2.079604F, -0.393293F),
                new Vector2(2.117317F, -0.3448049F),
                new Vector2(2.117317F, 0.1939527F),
                },

                 new Vector2[]
                {
                new Vector2(-1.309181F, -0.1131391F),
                new Vector2(-1.201429F, -0.1670149F),
                new Vector2(-1.174492F, -0.1562397F),
                new Vector2(-1.174492F, -0.01616273F),
                new Vector2(-1.185267F, 0.005387576F),
                new Vector2(-1.411545F, 0.06465091F),
                new Vector2(-1.686311F, 0.05387576F),
                new Vector2(-1.794063F, 0.005387576F),
                new Vector2(-1.907202F, -0.1131391F),
                new Vector2(-1.923365F, 0.1885651F),
                new Vector2(-1.93414F, 0.1993403F),
                new Vector2(-2.101155F, 0.1993403F),
                new Vector2(-2.11193F, 0.1885651F),
                new Vector2(-2.11193F, -0.3286421F),
                new Vector2(-2.095767F, -0.3663552F),
                new Vector2(-2.074217F, -0.393293F),
                new Vector2(-2.052666F, -0.4040682F),
                new Vector2(-1.988016F, -0.4040682F),
                new Vector2(-1.923365F, -0.3771303F),
                new Vector2(-1.880264F, -0.215503F),
                new Vector2(-1.767125F, -0.1023639F),
                new Vector2(-1.62166F, -0.05926333F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 24,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.291f), new Vector2(-2.025002f, 0.291f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.6374494f, 0.1828343f),
            propellersColor = new Color(0.9921569f, 0.003921569f, 0.003921569f, 1f),
            imagePath = "Drones/Bodies/droneBody_24",
            propellerImageMenu = "Drones/Propellers/propellers_24",
            smallImagePath = "Drones/SmallBodies/smallBody_24",
        };

        // There are six propellers, at x -2.044 or -2.043999 and 2.041, with each side at y 0.385,
        // -0.048 and -0.138. The two lower rows are only 0.09 apart, the closest spacing in any
        // multi-row body. The propeller scale's y is 0.3984059, which body 26 repeats. Both
        // polygons have 19 points and rise to y 0.3394173, the highest top among body
        // colliderPoints arrays. This is the last 400-point entry. propellersColor is (0.3568628,
        // 0.8588236, 0.09411766).
        allDroneBodies[25] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.874876F, 0.03771303F),
                new Vector2(1.896427F, 0.03232545F),
                new Vector2(1.961078F, -0.03771303F),
                new Vector2(2.106542F, -0.03771303F),
                new Vector2(2.128093F, -0.02693788F),
                new Vector2(2.144255F, 0.03771303F),
                new Vector2(2.144255F, 0.2639912F),
                new Vector2(2.128093F, 0.3124794F),
                new Vector2(2.106542F, 0.3394173F),
                new Vector2(1.950302F, 0.3394173F),
                new Vector2(1.939527F, 0.3340297F),
                new Vector2(1.670148F, 0.1454646F),
                new Vector2(1.190654F, 0F),
                new Vector2(1.179879F, -0.01616273F),
                new Vector2(1.179879F, -0.1508521F),
                new Vector2(1.190654F, -0.1616273F),
                new Vector2(1.212205F, -0.1562397F),
                new Vector2(1.314569F, -0.09158879F),
                new Vector2(1.745575F, 0.03771303F),
                },

                new Vector2[]
                {
                new Vector2(-1.874876F, 0.2586036F),
                new Vector2(-1.95569F, 0.3394173F),
                new Vector2(-2.106542F, 0.3394173F),
                new Vector2(-2.122705F, 0.3286421F),
                new Vector2(-2.144255F, 0.2693788F),
                new Vector2(-2.144255F, 0.03771303F),
                new Vector2(-2.128093F, -0.01616273F),
                new Vector2(-2.106542F, -0.03771303F),
                new Vector2(-1.95569F, -0.03771303F),
                new Vector2(-1.880264F, 0.03771303F),
                new Vector2(-1.880264F, 0.04310061F),
                new Vector2(-1.745575F, 0.03771303F),
                new Vector2(-1.249918F, -0.1239142F),
                new Vector2(-1.206817F, -0.1616273F),
                new Vector2(-1.190654F, -0.1616273F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.02693788F),
                new Vector2(-1.190654F, 0F),
                new Vector2(-1.212205F, 0.01616273F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 25,
            price = new Price { points = 400 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.044f, 0.385f), new Vector2(2.041f, 0.385f), new Vector2(2.041f, -0.048f),
                new Vector2(-2.043999f, -0.048f), new Vector2(-2.043999f, -0.138f), new Vector2(2.041f, -0.138f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.3984059f, 0.1828343f),
            propellersColor = new Color(0.3568628f, 0.8588236f, 0.09411766f, 1f),
            imagePath = "Drones/Bodies/droneBody_25",
            propellerImageMenu = "Drones/Propellers/propellers_25",
            smallImagePath = "Drones/SmallBodies/smallBody_25",
        };

        // Prices are 600 points from this entry through body 31. There are six propellers per
        // layout, at x 2.0155 or 2.015499 and -2.0185 or -2.018501. Each side has one above, at y
        // 0.22, and two below, at -0.296 and -0.393. The propeller scale's x of 0.2004227 is
        // shared with bodies 27, 28 and 30. The positive-x polygon has 13 points and the
        // negative-x polygon 16. The outer columns of both polygons run down to y -0.2801539.
        // propellersColor is (0.7215686, 0.07450981, 0.2745098).
        allDroneBodies[26] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.939527F, 0.1724024F),
                new Vector2(1.928752F, 0.1616273F),
                new Vector2(1.928752F, 0.005387576F),
                new Vector2(1.79945F, -0.05926333F),
                new Vector2(1.201429F, 0.005387576F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.17779F),
                new Vector2(1.503134F, -0.1239142F),
                new Vector2(1.928752F, -0.1885651F),
                new Vector2(1.912589F, -0.2801539F),
                new Vector2(2.11193F, -0.2801539F),
                new Vector2(2.11193F, 0.1670149F),
                new Vector2(2.101155F, 0.1724024F),
                },

                new Vector2[]
                {
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.201429F, 0.005387576F),
                new Vector2(-1.79945F, -0.05926333F),
                new Vector2(-1.928752F, 0.01077515F),
                new Vector2(-1.928752F, 0.1616273F),
                new Vector2(-1.939527F, 0.1724024F),
                new Vector2(-2.101155F, 0.1724024F),
                new Vector2(-2.11193F, 0.1616273F),
                new Vector2(-2.11193F, -0.2639912F),
                new Vector2(-2.095767F, -0.2801539F),
                new Vector2(-1.93414F, -0.2801539F),
                new Vector2(-1.880264F, -0.1885651F),
                new Vector2(-1.794063F, -0.1939527F),
                new Vector2(-1.557009F, -0.1293018F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 26,
            price = new Price { points = 600 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.0155f, 0.22f), new Vector2(-2.0185f, 0.22f), new Vector2(-2.018501f, -0.296f),
                new Vector2(2.015499f, -0.296f), new Vector2(2.015499f, -0.393f), new Vector2(-2.018501f, -0.393f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.3984059f, 0.1828343f),
            propellersColor = new Color(0.7215686f, 0.07450981f, 0.2745098f, 1f),
            imagePath = "Drones/Bodies/droneBody_26",
            propellerImageMenu = "Drones/Propellers/propellers_26",
            smallImagePath = "Drones/SmallBodies/smallBody_26",
        };

        // This 600-point body has the widest outline, tied with body 31: x reaches 2.214294 on one
        // side and -2.219681 on the other. There are six propellers, with each side at y 0.43,
        // 0.294 and -0.255, and a scale y of 0.6673297. The negative-x polygon opens and closes
        // with body 22's runs, while its outer points differ. The positive polygon's run from
        // (2.214294, 0.1454646) onward reappears at the start of body 31's. Both polygons have 19
        // points. propellersColor is (0.9843138, 0.7490196, 0).
        allDroneBodies[27] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.939527F, -0.1616273F),
                new Vector2(2.095767F, -0.1616273F),
                new Vector2(2.138868F, -0.1023639F),
                new Vector2(2.165806F, -0.1077515F),
                new Vector2(2.187356F, -0.07542606F),
                new Vector2(2.214294F, 0.1454646F),
                new Vector2(2.203519F, 0.1670149F),
                new Vector2(2.095767F, 0.2532161F),
                new Vector2(1.93414F, 0.2532161F),
                new Vector2(1.901814F, 0.215503F),
                new Vector2(1.864101F, 0.08081364F),
                new Vector2(1.804838F, 0.01077515F),
                new Vector2(1.605498F, -0.04310061F),
                new Vector2(1.206817F, 0.005387576F),
                new Vector2(1.179879F, -0.005387576F),
                new Vector2(1.179879F, -0.1670149F),
                new Vector2(1.217592F, -0.1885651F),
                new Vector2(1.740187F, -0.1508521F),
                new Vector2(1.858714F, -0.08620121F),
                },

                new Vector2[]
                {
                new Vector2(-1.185267F, 0.005387576F),
                new Vector2(-1.605498F, -0.04310061F),
                new Vector2(-1.821001F, 0.0215503F),
                new Vector2(-1.939527F, 0.2532161F),
                new Vector2(-2.095767F, 0.2532161F),
                new Vector2(-2.117317F, 0.2370533F),
                new Vector2(-2.149643F, 0.1724024F),
                new Vector2(-2.214294F, 0.1724024F),
                new Vector2(-2.219681F, 0.03232545F),
                new Vector2(-2.176581F, -0.09158879F),
                new Vector2(-2.165806F, -0.1077515F),
                new Vector2(-2.095767F, -0.1616273F),
                new Vector2(-1.939527F, -0.1616273F),
                new Vector2(-1.928752F, -0.1508521F),
                new Vector2(-1.896427F, -0.08081364F),
                new Vector2(-1.664761F, -0.1670149F),
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.179879F, -0.1616273F),
                new Vector2(-1.179879F, -0.01077515F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 27,
            price = new Price { points = 600 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.018501f, 0.43f), new Vector2(2.015499f, 0.43f), new Vector2(2.015499f, 0.294f),
                new Vector2(-2.018501f, 0.294f), new Vector2(-2.018501f, -0.255f), new Vector2(2.015499f, -0.255f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.6673297f, 0.1828343f),
            propellersColor = new Color(0.9843138f, 0.7490196f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_27",
            propellerImageMenu = "Drones/Propellers/propellers_27",
            smallImagePath = "Drones/SmallBodies/smallBody_27",
        };

        // This is the only entry with four collider polygons: an outer negative polygon (20
        // points) and an outer positive polygon (19), then an inner positive one (12) and an inner
        // negative one (9). The inner two cover about x ±1.60 to ±1.93 and y -0.16 to 0.09.
        // Several points in the inner positive polygon lie within about 0.02 of (1.62, 0.06).
        // There are four propellers at y 0.385 and 0.251, with scale (0.2004227, 0.5255222,
        // 0.1828343). Bodies 29 and 30 share this propellersColor, (0.8039216, 0, 0.9725491).
        allDroneBodies[28] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.767125F, -0.1023639F),
                new Vector2(-1.62166F, -0.05926333F),
                new Vector2(-1.309181F, -0.1131391F),
                new Vector2(-1.201429F, -0.1670149F),
                new Vector2(-1.174492F, -0.1562397F),
                new Vector2(-1.174492F, -0.01616273F),
                new Vector2(-1.185267F, 0.005387576F),
                new Vector2(-1.928752F, 0.1993403F),
                new Vector2(-2.101155F, 0.1993403F),
                new Vector2(-2.11193F, 0.1885651F),
                new Vector2(-2.128093F, -0.03771303F),
                new Vector2(-2.144255F, -0.04310061F),
                new Vector2(-2.138868F, -0.1454646F),
                new Vector2(-2.117317F, -0.1724024F),
                new Vector2(-2.11193F, -0.3448049F),
                new Vector2(-2.074217F, -0.393293F),
                new Vector2(-2.041891F, -0.4040682F),
                new Vector2(-1.982628F, -0.4040682F),
                new Vector2(-1.93414F, -0.3663552F),
                new Vector2(-1.880264F, -0.215503F),
                },

                new Vector2[]
                {
                new Vector2(2.144255F, -0.04310061F),
                new Vector2(2.117317F, -0.03232545F),
                new Vector2(2.11193F, 0.1885651F),
                new Vector2(2.101155F, 0.1993403F),
                new Vector2(1.583947F, 0.1293018F),
                new Vector2(1.497746F, 0.07003848F),
                new Vector2(1.26608F, 0.03771303F),
                new Vector2(1.179879F, -0.005387576F),
                new Vector2(1.179879F, -0.1562397F),
                new Vector2(1.201429F, -0.1670149F),
                new Vector2(1.486971F, -0.07003848F),
                new Vector2(1.734799F, -0.08620121F),
                new Vector2(1.842551F, -0.1616273F),
                new Vector2(1.966465F, -0.393293F),
                new Vector2(1.998791F, -0.4040682F),
                new Vector2(2.058054F, -0.4040682F),
                new Vector2(2.11193F, -0.3663552F),
                new Vector2(2.117317F, -0.17779F),
                new Vector2(2.144255F, -0.1454646F),
                },

                new Vector2[]
                {
                new Vector2(1.917977F, -0.1346894F),
                new Vector2(1.923365F, -0.1239142F),
                new Vector2(1.783288F, 0.01077515F),
                new Vector2(1.643211F, 0.07003848F),
                new Vector2(1.627048F, 0.05926333F),
                new Vector2(1.62166F, 0.06465091F),
                new Vector2(1.60011F, 0.05926333F),
                new Vector2(1.610885F, 0.05387576F),
                new Vector2(1.627048F, 0.06465091F),
                new Vector2(1.923365F, 0.08081364F),
                new Vector2(1.928752F, -0.1616273F),
                new Vector2(1.93414F, -0.1562397F),
                },

                new Vector2[]
                {
                new Vector2(-1.917977F, 0.08620121F),
                new Vector2(-1.605498F, 0.05926333F),
                new Vector2(-1.616273F, 0.06465091F),
                new Vector2(-1.62166F, 0.05926333F),
                new Vector2(-1.643211F, 0.05926333F),
                new Vector2(-1.826388F, -0.02693788F),
                new Vector2(-1.912589F, -0.1131391F),
                new Vector2(-1.923365F, -0.1508521F),
                new Vector2(-1.917977F, -0.1508521F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 28,
            price = new Price { points = 600 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.015499f, 0.385f), new Vector2(-2.018501f, 0.385f), new Vector2(-2.018501f, 0.251f),
                new Vector2(2.015499f, 0.251f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.8039216f, 0f, 0.9725491f, 1f),
            imagePath = "Drones/Bodies/droneBody_28",
            propellerImageMenu = "Drones/Propellers/propellers_28",
            smallImagePath = "Drones/SmallBodies/smallBody_28",
        };

        // There are four propellers, listed positive 0.196, negative 0.196, negative 0.33,
        // positive 0.33. The scale's x is 0.2129492, and its y and z repeat body 28's. The outer
        // blocks top out at y 0.1293018, so the lower rotors sit 0.196 - 0.1293018 = 0.0667 above
        // them. The polygons bottom out at y -0.2855415. The positive-x polygon has 18 points and
        // the negative-x polygon 19. The price is 600 points, and propellersColor is the same as
        // body 28's.
        allDroneBodies[29] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.122705F, 0.1293018F),
                new Vector2(1.93414F, 0.1293018F),
                new Vector2(1.896427F, 0.04848818F),
                new Vector2(1.438483F, 0.08081364F),
                new Vector2(1.201429F, 0.01616273F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1562397F),
                new Vector2(1.190654F, -0.1670149F),
                new Vector2(1.201429F, -0.1670149F),
                new Vector2(1.524684F, -0.05387576F),
                new Vector2(1.734799F, -0.03771303F),
                new Vector2(1.79945F, -0.05387576F),
                new Vector2(1.864101F, -0.09697636F),
                new Vector2(1.901814F, -0.2370533F),
                new Vector2(1.939527F, -0.2855415F),
                new Vector2(2.106542F, -0.2855415F),
                new Vector2(2.144255F, -0.2370533F),
                new Vector2(2.15503F, -0.2101155F),
                },

                new Vector2[]
                {
                new Vector2(-1.745575F, -0.03771303F),
                new Vector2(-1.583947F, -0.04310061F),
                new Vector2(-1.190654F, -0.1670149F),
                new Vector2(-1.179879F, -0.1562397F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.190654F, 0.005387576F),
                new Vector2(-1.438483F, 0.08620121F),
                new Vector2(-1.707862F, 0.09158879F),
                new Vector2(-1.896427F, 0.04848818F),
                new Vector2(-1.93414F, 0.1293018F),
                new Vector2(-2.101155F, 0.1293018F),
                new Vector2(-2.117317F, 0.1023639F),
                new Vector2(-2.149643F, -0.1993403F),
                new Vector2(-2.13348F, -0.2370533F),
                new Vector2(-2.095767F, -0.2855415F),
                new Vector2(-1.93414F, -0.2855415F),
                new Vector2(-1.891039F, -0.215503F),
                new Vector2(-1.885652F, -0.140077F),
                new Vector2(-1.842551F, -0.07542606F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 29,
            price = new Price { points = 600 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.015499f, 0.196f), new Vector2(-2.018501f, 0.196f), new Vector2(-2.018501f, 0.33f),
                new Vector2(2.015499f, 0.33f)
            },
            propellerLocaScaleInGame = new Vector3(0.2129492f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.8039216f, 0f, 0.9725491f, 1f),
            imagePath = "Drones/Bodies/droneBody_29",
            propellerImageMenu = "Drones/Propellers/propellers_29",
            smallImagePath = "Drones/SmallBodies/smallBody_29",
        };

        // There are four propellers at y 0.17 and 0.31, with a scale identical to body 28's. The
        // positive-x polygon has 17 points and the negative-x polygon 18. Their tops reach y
        // 0.1077515, and their lowest points are at -0.3501924. In the negative polygon,
        // (-1.605498, -0.0215503) and (-1.610885, -0.01616273) lie about 0.0076 apart, which makes
        // a very short edge. This is the third consecutive entry with propellersColor (0.8039216,
        // 0, 0.9725491), and its price is 600 points.
        allDroneBodies[30] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.15503F, 0.03232545F),
                new Vector2(2.106542F, 0.1077515F),
                new Vector2(1.944915F, 0.1077515F),
                new Vector2(1.923365F, 0.09158879F),
                new Vector2(1.907202F, 0.05387576F),
                new Vector2(1.821001F, 0.01616273F),
                new Vector2(1.185267F, 0F),
                new Vector2(1.179879F, -0.01077515F),
                new Vector2(1.179879F, -0.1616273F),
                new Vector2(1.185267F, -0.1724024F),
                new Vector2(1.492358F, -0.2586036F),
                new Vector2(1.901814F, -0.2262782F),
                new Vector2(1.944915F, -0.3340297F),
                new Vector2(1.966465F, -0.3501924F),
                new Vector2(2.009566F, -0.3501924F),
                new Vector2(2.079604F, -0.3232546F),
                new Vector2(2.117317F, -0.2963167F),
                },

                new Vector2[]
                {
                new Vector2(-1.346894F, -0.2316658F),
                new Vector2(-1.179879F, -0.1670149F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.185267F, 0.005387576F),
                new Vector2(-1.605498F, -0.0215503F),
                new Vector2(-1.610885F, -0.01616273F),
                new Vector2(-1.874876F, 0.03232545F),
                new Vector2(-1.939527F, 0.1077515F),
                new Vector2(-2.106542F, 0.1077515F),
                new Vector2(-2.144255F, 0.05387576F),
                new Vector2(-2.149643F, 0.03771303F),
                new Vector2(-2.106542F, -0.3017043F),
                new Vector2(-2.074217F, -0.3232546F),
                new Vector2(-1.982628F, -0.3501924F),
                new Vector2(-1.961078F, -0.3501924F),
                new Vector2(-1.93414F, -0.3124794F),
                new Vector2(-1.928752F, -0.2532161F),
                new Vector2(-1.891039F, -0.2316658F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 30,
            price = new Price { points = 600 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.015499f, 0.17f), new Vector2(-2.018501f, 0.17f), new Vector2(-2.018501f, 0.31f),
                new Vector2(2.015499f, 0.31f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.8039216f, 0f, 0.9725491f, 1f),
            imagePath = "Drones/Bodies/droneBody_30",
            propellerImageMenu = "Drones/Propellers/propellers_30",
            smallImagePath = "Drones/SmallBodies/smallBody_30",
        };

        // This is the last propeller body, priced at 600 points. Its two propellers sit at y 0.31
        // on the negative side and 0.316 on the positive side, so they are 0.006 off level. The
        // scale's x is 0.2254756. The positive-x polygon has 21 points and the negative-x polygon
        // 20. The positive polygon repeats body 27's twelve points from (2.214294, 0.1454646) to
        // (1.217592, -0.1885651) before adding its own. The negative polygon contains the run
        // shared with bodies 22 and 27. propellersColor is (0.9882354, 0.5450981, 0.007843138).
        allDroneBodies[31] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(2.214294F, 0.1454646F),
                new Vector2(2.203519F, 0.1670149F),
                new Vector2(2.095767F, 0.2532161F),
                new Vector2(1.93414F, 0.2532161F),
                new Vector2(1.901814F, 0.215503F),
                new Vector2(1.864101F, 0.08081364F),
                new Vector2(1.804838F, 0.01077515F),
                new Vector2(1.605498F, -0.04310061F),
                new Vector2(1.206817F, 0.005387576F),
                new Vector2(1.179879F, -0.005387576F),
                new Vector2(1.179879F, -0.1670149F),
                new Vector2(1.217592F, -0.1885651F),
                new Vector2(1.788675F, -0.1239142F),
                new Vector2(1.858714F, -0.08620121F),
                new Vector2(1.912589F, -0.1023639F),
                new Vector2(1.93414F, -0.1616273F),
                new Vector2(1.998791F, -0.2316658F),
                new Vector2(2.074217F, -0.2316658F),
                new Vector2(2.128093F, -0.1023639F),
                new Vector2(2.165806F, -0.1131391F),
                new Vector2(2.187356F, -0.07542606F),
                },

                new Vector2[]
                {
                new Vector2(-1.303793F, -0.1939527F),
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.179879F, -0.1616273F),
                new Vector2(-1.179879F, -0.01077515F),
                new Vector2(-1.185267F, 0.005387576F),
                new Vector2(-1.605498F, -0.04310061F),
                new Vector2(-1.821001F, 0.0215503F),
                new Vector2(-1.939527F, 0.2532161F),
                new Vector2(-2.095767F, 0.2532161F),
                new Vector2(-2.117317F, 0.2370533F),
                new Vector2(-2.15503F, 0.17779F),
                new Vector2(-2.219681F, 0.1616273F),
                new Vector2(-2.219681F, 0.005387576F),
                new Vector2(-2.165806F, -0.1131391F),
                new Vector2(-2.117317F, -0.1023639F),
                new Vector2(-2.090379F, -0.1993403F),
                new Vector2(-2.041891F, -0.2316658F),
                new Vector2(-1.998791F, -0.2316658F),
                new Vector2(-1.939527F, -0.1670149F),
                new Vector2(-1.896427F, -0.08620121F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 31,
            price = new Price { points = 600 },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.018501f, 0.31f), new Vector2(2.015499f, 0.316f),
            },
            propellerLocaScaleInGame = new Vector3(0.2254756f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.9882354f, 0.5450981f, 0.007843138f, 1f),
            imagePath = "Drones/Bodies/droneBody_31",
            propellerImageMenu = "Drones/Propellers/propellers_31",
            smallImagePath = "Drones/SmallBodies/smallBody_31",
        };

        // This is the first of four jet bodies whose Price sets diamonds = 20 as well as 1000
        // points; bodies 32–35 are the only entries that set diamonds. The engines sit at (-1.41,
        // -0.4799995) and (1.408, -0.4799995). Both rotation triples are (90, -90, 0), identical
        // for the two sides, unlike in bodies 12–15. jetFlameSize is 0.7f. Each engine polygon has
        // six points, within y -0.3686829 to 0.2357292. Each body polygon has four points, at
        // about x ±1.155 to 1.226.
        allDroneBodies[32] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(-1.209751f, -0.14711f),
                new Vector2(-1.166191f, -0.1453781f),
                new Vector2(-1.155239f, -0.05387497f),
                new Vector2(-1.217064f, -0.02833557f),
                },

                new Vector2[]
                {
                new Vector2(1.223331f, -0.04848862f),
                new Vector2(1.155239f, -0.05926514f),
                new Vector2(1.155239f, -0.1563301f),
                new Vector2(1.225719f, -0.182827f),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 32,
            price = new Price { points = 1000, diamonds = 20},
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.41f, -0.4799995f), new Vector2(1.408f, -0.4799995f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f), new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.7f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.339821f, -0.3458977F), new Vector2(-1.474533f, -0.3453484F),
                    new Vector2(-1.594269f, -0.2161407F), new Vector2(-1.599022f, 0.2357292F),
                    new Vector2(-1.222912f, 0.2256851F), new Vector2(-1.217358f, -0.2896843F),
                },
                new Vector2[]
                {
                    new Vector2(1.321808F, -0.3671951F), new Vector2(1.244816f, -0.2555275F), new Vector2(1.251564f, 0.2175674F),
                    new Vector2(1.590454f, 0.2245255F), new Vector2(1.582447f, -0.2087555F), new Vector2(1.484028f, -0.3686829F),
                }
            },
            imagePath = "Drones/Bodies/droneBody_32",
            propellerImageMenu = "Drones/Propellers/propellers_32",
            smallImagePath = "Drones/SmallBodies/smallBody_32",
        };

        // Price, rotations and flame size match body 32, while the engines rise to y -0.42, at x
        // -1.41 and 1.408001. Each engine polygon keeps four of body 32's six points and raises
        // the two upper ones. On the negative side those become (-1.577156, 0.2969551) and
        // (-1.249153, 0.2956581). On the positive side they become (1.23407, 0.2919159) and
        // (1.59483, 0.3032455). Each body polygon has four points, but here the positive one comes
        // first, the reverse of body 32.
        allDroneBodies[33] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.212205F, 0.06465091F),
                new Vector2(1.152187F, -0.01077652F),
                new Vector2(1.155266F, -0.1570053F),
                new Vector2(1.217592F, -0.1831776F),
                },

                new Vector2[]
                {
                new Vector2(-1.20229F, -0.1445885F),
                new Vector2(-1.150215F, -0.1527061F),
                new Vector2(-1.166901F, -0.01819229F),
                new Vector2(-1.217766F, 0.009208679F),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 33,
            price = new Price { points = 1000, diamonds = 20},
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.41f, -0.42f), new Vector2(1.408001f, -0.42f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f), new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.7f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.339821f, -0.3458977F), new Vector2(-1.474533f, -0.3453484F),
                    new Vector2(-1.594269f, -0.2161407F), new Vector2(-1.577156f, 0.2969551f), new Vector2(-1.249153f, 0.2956581f),
                    new Vector2(-1.217358f, -0.2896843F),
                },
                new Vector2[]
                {
                    new Vector2(1.321808F, -0.3671951F), new Vector2(1.244816f, -0.2555275F), new Vector2(1.23407f, 0.2919159f),
                    new Vector2(1.59483f, 0.3032455f), new Vector2(1.582447f, -0.2087555F), new Vector2(1.484028f, -0.3686829F),
                }
            },
            imagePath = "Drones/Bodies/droneBody_33",
            propellerImageMenu = "Drones/Propellers/propellers_33",
            smallImagePath = "Drones/SmallBodies/smallBody_33",
        };

        // This jet body costs 1000 points plus 20 diamonds. Its engine positions list the positive
        // side first: (1.498, -0.45), then (-1.508, -0.45). jetFlameSize is 0.85f. Both rotation
        // triples are (90, -90, 0). Each engine polygon has seven points, with a peak in the
        // middle of its upper edge: (-1.513603, 0.4749832) on the negative side and (1.518379,
        // 0.4738159) on the positive side. The body polygons have four points on the positive side
        // and five on the negative.
        allDroneBodies[34] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.282243F, 0.0215503F),
                new Vector2(1.181503F, 0.01721954f),
                new Vector2(1.185267F, -0.1616273F),
                new Vector2(1.298406F, -0.1454646F),
                },

                new Vector2[]
                {
                new Vector2(-1.185267F, -0.1724024F),
                new Vector2(-1.174492F, -0.1670149F),
                new Vector2(-1.174492F, -0.005387576F),
                new Vector2(-1.271469F, 0.02482605F),
                new Vector2(-1.294113F, -0.1476097f),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 34,
            price = new Price { points = 1000, diamonds = 20},
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(1.498f, -0.45f), new Vector2(-1.508f, -0.45f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f), new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.85f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.669479f, -0.2866516f), new Vector2(-1.788685f, 0.3439636f), new Vector2(-1.60886f, 0.3391762f),
                    new Vector2(-1.513603f, 0.4749832f), new Vector2(-1.396564f, 0.3646164f), new Vector2(-1.23975f, 0.3426628f),
                    new Vector2(-1.334873f, -0.2849846f),
                },
                new Vector2[]
                {
                    new Vector2(1.352932f, -0.2884293f), new Vector2(1.238773f, 0.3483238f), new Vector2(1.413052f, 0.364769f),
                    new Vector2(1.518379f, 0.4738159f), new Vector2(1.620369f, 0.3586349f), new Vector2(1.792255f, 0.3455544f),
                    new Vector2(1.667061f, -0.2933693f),
                }
            },
            imagePath = "Drones/Bodies/droneBody_34",
            propellerImageMenu = "Drones/Propellers/propellers_34",
            smallImagePath = "Drones/SmallBodies/smallBody_34",
        };

        // This is the final entry, in slot 35, the last index the 36-slot array allows. It is a
        // jet body priced at 1000 points plus 20 diamonds. The engines sit at (-1.56, -0.39) and
        // (1.58, -0.39), whose midpoint is 0.01. jetFlameSize is 0.85f, as in body 34, and both
        // rotation triples are (90, -90, 0). Each engine polygon has six points. The outermost
        // side points lie near mid-height, (-1.815521, 0.005729675) and (1.809147, -0.04037476),
        // so the shapes are widest there. Each body polygon has four points.
        allDroneBodies[35] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                new Vector2(1.273647F, 0.02154922f),
                new Vector2(1.179879F, 0f),
                new Vector2(1.185267F, -0.1831776F),
                new Vector2(1.293533F, -0.1349182F),
                },

                new Vector2[]
                {
                new Vector2(-1.174492F, -0.1724024F),
                new Vector2(-1.171768F, 0.03005981F),
                new Vector2(-1.271468F, 0.0215503F),
                new Vector2(-1.268353F, -0.1400757f),
                },
            },
            InGameLocalCoordinates = new Vector2(0, -0.42F),
            InGameLocalScale = new Vector2(1.8F, 1.8F),
            menuCoordinates = new Vector2(-0.9F, -13.2F),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 35,
            price = new Price { points = 1000, diamonds = 20},
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9F, -13.2F),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.56f, -0.39f), new Vector2(1.58f, -0.39f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f), new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.85f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.669479f, -0.2866516f), new Vector2(-1.815521f, 0.005729675f), new Vector2(-1.74168f, 0.3486671f),
                    new Vector2(-1.32906f, 0.3426628f), new Vector2(-1.274609f, -0.07067871f), new Vector2(-1.395981f, -0.2849846f),
                },
                new Vector2[]
                {
                    new Vector2(1.40934F, -0.2790298f), new Vector2(1.283955f, -0.0206337f), new Vector2(1.342186f, 0.3483238f),
                    new Vector2(1.759354f, 0.3455544f), new Vector2(1.809147f, -0.04037476f), new Vector2(1.699966f, -0.2886696f),
                }
            },
            imagePath = "Drones/Bodies/droneBody_35",
            propellerImageMenu = "Drones/Propellers/propellers_35",
            smallImagePath = "Drones/SmallBodies/smallBody_35",
        };
    }
}
