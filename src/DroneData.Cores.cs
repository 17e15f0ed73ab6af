/*
 * Builds the set of sixteen drone core parts and stores it in the static allDroneCores array that
 * the partial DroneData class shares. InitDroneCores allocates a fresh array and fills every slot
 * from 0 to 15 with a DronePart built by an object initializer, so no slot is left null once it
 * returns. Each entry carries one collider outline plus in-game placement and scale, menu
 * position, part type, bought flag, index and image path. Only the outline differs in substance;
 * the other settings are the same for all sixteen cores apart from the index and the image path
 * suffix.
 */
using UnityEngine;

public static partial class DroneData {

	#region Cores

    /// <summary>
    /// Each call allocates a new array and new DronePart objects, so any reference still held to
    /// the previous allDroneCores array keeps the old entries. DronePart fields not named in an
    /// initializer keep their default values.
    /// </summary>
    private static void InitDroneCores() {
        // The length 16 matches the highest index assigned below, 15. Adding a core means raising
        // this size, or the new assignment throws IndexOutOfRangeException when the method runs.
        allDroneCores = new DronePart[16];

        // colliderPoints is an array of paths, and every core here supplies exactly one path. For
        // core 0 the seven points start at the right end near (1.19, -0.02), rise over a peak at
        // about (0.00, 0.43), drop to the left end at (-1.19, 0.01) and return along a nearly flat
        // bottom around y = -0.27, which makes the outline run anticlockwise. In all sixteen
        // entries partIndex equals the array slot, and the image path ends in the same number;
        // keep all three in step when reordering.
        allDroneCores[0] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.189722f, -0.01557127f),
                    new Vector2(0.6592724f, 0.2508355f),
                    new Vector2(0.001976225f, 0.4324736f),
                    new Vector2(-0.654716f, 0.2589927f),
                    new Vector2(-1.19471f, 0.01382309f),
                    new Vector2(-1.174911f, -0.2693671f),
                    new Vector2(1.173457f, -0.2730647f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 0,
            imagePath = "Drones/Cores/droneCore_0"
        };

		// Core 1 uses eight points. It keeps core 0's left end at (-1.19471, 0.01382309) but
		// replaces the single peak with a flat top between x = -0.39 and 0.36 at y ≈ 0.55, and its
		// bottom edge sits lower, between y = -0.32 and -0.34.
		allDroneCores[1] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.196067f, 0.05421688f),
                    new Vector2(0.7398155f, 0.2543814f),
                    new Vector2(0.361085f, 0.5490209f),
                    new Vector2(-0.3882514f, 0.5444893f),
                    new Vector2(-0.6959068f, 0.2626287f),
                    new Vector2(-1.19471f, 0.01382309f),
                    new Vector2(-1.168566f, -0.3201222f),
                    new Vector2(1.167112f, -0.3365086f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 1,
            imagePath = "Drones/Cores/droneCore_1"
        };

		// Core 2 repeats the seven collider points of core 0 value for value. Only partIndex and
		// imagePath differ, so the two cores share one outline while pointing at different images.
		allDroneCores[2] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.189722f, -0.01557127f),
                    new Vector2(0.6592724f, 0.2508355f),
                    new Vector2(0.001976225f, 0.4324736f),
                    new Vector2(-0.654716f, 0.2589927f),
                    new Vector2(-1.19471f, 0.01382309f),
                    new Vector2(-1.174911f, -0.2693671f),
                    new Vector2(1.173457f, -0.2730647f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 2,
            imagePath = "Drones/Cores/droneCore_2"
        };
		
		// Core 3 starts from core 0's outline, keeping its right end and both bottom corners, but
		// swaps the three upper points for two at y ≈ 0.22 to 0.23. The result is a six-point
		// shape with a lower, flatter top.
		allDroneCores[3] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.189722f, -0.01557127f),
                    new Vector2(0.4564179f, 0.2179398f),
                    new Vector2(-0.4463779f, 0.2315799f),
                    new Vector2(-1.19471f, 0.01382309f),
                    new Vector2(-1.174911f, -0.2693671f),
                    new Vector2(1.173457f, -0.2730647f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 3,
            imagePath = "Drones/Cores/droneCore_3"
        };
       
		// Core 4 has eight points. The extra bottom point at (0.016, -0.538) makes the lower edge
		// dip in the middle instead of running straight, and the two upper corners sit higher than
		// core 0's ends, near y = 0.23.
		allDroneCores[4] = new DronePart {
        colliderPoints = new Vector2[][] {
            new Vector2[] {
                new Vector2(1.222279f, 0.2253473f),
                new Vector2(0.6592724f, 0.2508355f),
                new Vector2(0.001976225f, 0.4845639f),
                new Vector2(-0.4740238f, 0.3099402f),
                new Vector2(-1.201222f, 0.2352072f),
                new Vector2(-1.181422f, -0.360526f),
                new Vector2(0.0159767f, -0.5382677f),
                new Vector2(1.192991f, -0.3512005f)
            }
        },
        InGameLocalCoordinates = new Vector2(0f, -0.42f),
        InGameLocalScale = new Vector2(1.8f, 1.8f),
        menuCoordinates = new Vector2(-0.9f, -13.2f),
        type = DronePartType.Core,
        isBought = true,
        partIndex = 4,
        imagePath = "Drones/Cores/droneCore_4"
};
       
        // Core 5 is wider than the earlier cores, spanning x from about -1.33 to 1.30, with a peak
        // near y = 0.56 and a bottom near y = -0.50. It still uses seven points.
        allDroneCores[5] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.301821f, -0.06172922f),
                    new Vector2(0.9955671f, 0.3233705f),
                    new Vector2(0.02835327f, 0.5577598f),
                    new Vector2(-1.063546f, 0.2853692f),
                    new Vector2(-1.326595f, -0.1114633f),
                    new Vector2(-1.043031f, -0.4935649f),
                    new Vector2(1.081138f, -0.5104489f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 5,
            imagePath = "Drones/Cores/droneCore_5"
        };
       
        // Core 6 uses nine points. The top dips to y ≈ 0.15 to 0.17 between the upper corners at y
        // ≈ 0.25 and the peak at 0.55. The bottom has bevelled corners: (1.173457, -0.2730647) and
        // (-1.174911, -0.2693671) are reused from core 0, with inner points near y = -0.46 to
        // -0.47.
        allDroneCores[6] = new DronePart {
        colliderPoints = new Vector2[][] {
            new Vector2[] {
                new Vector2(1.196644f, 0.254333f),
                new Vector2(0.6385115f, 0.1747092f),
                new Vector2(0.02965927f, 0.5501244f),
                new Vector2(-0.7170015f, 0.1482632f),
                new Vector2(-1.180869f, 0.2560457f),
                new Vector2(-1.174911f, -0.2693671f),
                new Vector2(-0.847647f, -0.4568153f),
                new Vector2(0.8288649f, -0.4736358f),
                new Vector2(1.173457f, -0.2730647f)
            }
        },
        InGameLocalCoordinates = new Vector2(0f, -0.42f),
        InGameLocalScale = new Vector2(1.8f, 1.8f),
        menuCoordinates = new Vector2(-0.9f, -13.2f),
        type = DronePartType.Core,
        isBought = true,
        partIndex = 6,
        imagePath = "Drones/Cores/droneCore_6"
};
       
        // Core 7 has seven points and no lower right corner. After the right end at (1.29, -0.17)
        // the outline goes over the top and closes through two bottom points at about y = -0.51.
        // These are the same two values that core 13 ends with.
        allDroneCores[7] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.294783f, -0.1731634f),
                    new Vector2(1.079517f, 0.237702f),
                    new Vector2(0.02824201f, 0.4850043f),
                    new Vector2(-1.061826f, 0.2852586f),
                    new Vector2(-1.319469f, -0.1503348f),
                    new Vector2(-0.8203295f, -0.5123191f),
                    new Vector2(0.7203844f, -0.5094515f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 7,
            imagePath = "Drones/Cores/droneCore_7"
        };
       
        // Core 8 has eleven points. The right side cuts in to (1.12, 0.30) and out again to (1.30,
        // 0.57) before the top, and the left side mirrors this with (-1.26, 0.60), giving a raised
        // point at each upper corner.
        allDroneCores[8] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.362107f, 0.1016511f),
                    new Vector2(1.118419f, 0.3035718f),
                    new Vector2(1.300547f, 0.5749213f),
                    new Vector2(0.9787745f, 0.4603029f),
                    new Vector2(0.02955596f, 0.639338f),
                    new Vector2(-0.9565645f, 0.4909039f),
                    new Vector2(-1.261515f, 0.603766f),
                    new Vector2(-1.14744f, 0.3096501f),
                    new Vector2(-1.353304f, -0.02754927f),
                    new Vector2(-1.023211f, -0.4486468f),
                    new Vector2(1.138981f, -0.4592406f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 8,
            imagePath = "Drones/Cores/droneCore_8"
        };
       
        // Core 9 also has eleven points but begins at the lower right (1.21, -0.32), rises to
        // (1.38, 0.29), then cuts back in to (1.12, 0.11). The left side repeats the notch with
        // (-1.05, 0.19) and (-1.33, 0.28).
        allDroneCores[9] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.214626f, -0.3189008f),
                    new Vector2(1.375712f, 0.2856096f),
                    new Vector2(1.121688f, 0.1058062f),
                    new Vector2(0.8652422f, 0.4145198f),
                    new Vector2(0.03450447f, 0.5358948f),
                    new Vector2(-0.8130471f, 0.4183531f),
                    new Vector2(-1.053961f, 0.1879321f),
                    new Vector2(-1.326757f, 0.2795922f),
                    new Vector2(-1.219797f, -0.313939f),
                    new Vector2(-0.4997068f, -0.5268918f),
                    new Vector2(0.5017757f, -0.5094515f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 9,
            imagePath = "Drones/Cores/droneCore_9"
        };
       
        // Core 10 follows core 0's seven-point layout at a larger size. Its ends lie near x = 1.36
        // and -1.37, its peak is at about y = 0.61, and its bottom runs straight near y = -0.54.
        allDroneCores[10] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.356994f, 0.06324583f),
                    new Vector2(0.6315841f, 0.4616685f),
                    new Vector2(0.02202193f, 0.6094297f),
                    new Vector2(-0.7445415f, 0.4096853f),
                    new Vector2(-1.369238f, 0.05496873f),
                    new Vector2(-1.193606f, -0.5434262f),
                    new Vector2(1.249194f, -0.5405572f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 10,
            imagePath = "Drones/Cores/droneCore_10"
        };
       
        // Core 11 keeps the same seven-point layout with a fuller top. Its upper shoulders sit at
        // about y = 0.54 and its peak at 0.62, with the bottom between y = -0.47 and -0.49.
        allDroneCores[11] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.347478f, 0.1561854f),
                    new Vector2(0.7633421f, 0.5407043f),
                    new Vector2(0.001894103f, 0.6233295f),
                    new Vector2(-0.7851734f, 0.5421533f),
                    new Vector2(-1.339229f, 0.172427f),
                    new Vector2(-1.156264f, -0.4925596f),
                    new Vector2(1.168299f, -0.469931f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 11,
            imagePath = "Drones/Cores/droneCore_11"
        };
       
        // Core 12 has eight points. The bottom meets in a shallow V at (0.019, -0.523), between
        // lower corners near y = -0.35 to -0.36.
        allDroneCores[12] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.198565f, -0.358722f),
                    new Vector2(1.278822f, -0.02345509f),
                    new Vector2(0.9080994f, 0.304132f),
                    new Vector2(0.02137025f, 0.5880913f),
                    new Vector2(-0.9381189f, 0.264642f),
                    new Vector2(-1.230126f, -0.01975431f),
                    new Vector2(-1.198321f, -0.3542503f),
                    new Vector2(0.01938078f, -0.5231963f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 12,
            imagePath = "Drones/Cores/droneCore_12"
        };

        // Core 13 has eleven points. The top has two raised shoulders near y = 0.56 at x ≈ ±0.87
        // and a middle peak at (0.02, 0.58), separated by small dips near y = 0.43 to 0.46.
        allDroneCores[13] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.204183f, -0.4236619f),
                    new Vector2(1.205966f, 0.01716084f),
                    new Vector2(0.870159f, 0.5549113f),
                    new Vector2(0.3512807f, 0.42696f),
                    new Vector2(0.0199212f, 0.5822315f),
                    new Vector2(-0.3206863f, 0.4596287f),
                    new Vector2(-0.871502f, 0.5580584f),
                    new Vector2(-1.217961f, -0.01076327f),
                    new Vector2(-1.215898f, -0.3745503f),
                    new Vector2(-0.8203295f, -0.5123191f),
                    new Vector2(0.7203844f, -0.5094515f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 13,
            imagePath = "Drones/Cores/droneCore_13"
        };
       
        // Core 14 is another eight-point shape with a V-shaped bottom meeting at (0.018, -0.452).
        // Its lower corners sit near y = -0.29 on the right and -0.33 on the left.
        allDroneCores[14] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.220372f, -0.2889156f),
                    new Vector2(1.254842f, -0.05239646f),
                    new Vector2(0.9720326f, 0.3617234f),
                    new Vector2(-0.02541277f, 0.5877681f),
                    new Vector2(-0.9212706f, 0.4092799f),
                    new Vector2(-1.261592f, -0.01804564f),
                    new Vector2(-1.262397f, -0.3270626f),
                    new Vector2(0.01760059f, -0.4515781f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 14,
            imagePath = "Drones/Cores/droneCore_14"
        };

        // Core 15 has only five points and no separate bottom vertices. Its two lowest points,
        // about (1.35, -0.29) and (-1.39, -0.29), are adjacent at the two ends of the point list,
        // so the outline is a single arch over a nearly level base.
        allDroneCores[15] = new DronePart {
            colliderPoints = new Vector2[][] {
                new Vector2[] {
                    new Vector2(1.347025f, -0.292574f),
                    new Vector2(1.079517f, 0.08097755f),
                    new Vector2(0.03570451f, 0.6118774f),
                    new Vector2(-1.088113f, 0.07356008f),
                    new Vector2(-1.394992f, -0.2884256f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 15,
            imagePath = "Drones/Cores/droneCore_15"
        };
    }
    #endregion
}
