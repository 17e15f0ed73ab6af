/*
 * Holds the drone catalogue and the stat ranges used to turn drone bar values into gameplay
 * numbers. InitDroneData fills the shared static arrays in a fixed order: upgrade tables first,
 * then the sixteen drones, then cores, bodies and bases, and last the saved purchase state for
 * bodies and bases. Each Get*Value method maps a 0 to 1 coefficient linearly onto one Min/Max pair
 * declared here. The upgrade tables depend on PlayerData.UnlockedMapId at the moment they are
 * built, so they reflect the map unlocked when InitDroneData (or InitDroneUpgradeValies) last ran.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public static partial class DroneData
{
    /// <summary>
    /// Sixteen drones once InitDrones has run, stored so that each drone's droneIndex equals its
    /// array position; null until then, which BoughtDrones guards against.
    /// </summary>
    public static Drone[] allDrones;

    public static DronePart[] allDroneCores;

    public static DronePartBody[] allDroneBodies;

    public static DronePart[] allDroneBases;

    /// <summary>
    /// Each Min/Max pair below gives the endpoints of one linear mapping in the Get*Value methods.
    /// These are mutable statics, so changing one changes every later result of its method.
    /// </summary>
    public static float MinHealth = 3;
    public static float MaxHealth = 15;

    public static float MinUpForce = 3;
    public static float MaxUpForce = 11;

    public static float MinMaxVerticalSpeed = 5;
    public static float MaxMaxVerticalSpeed = 13;

    public static float MinSideForce = 3;
    public static float MaxSideForce = 11;

    public static float MinMaxHorizontalSpeed = 7;
    public static float MaxMaxHorizontalSpeed = 21;

    public static float MinGravityScale = 0.1f;
    public static float MaxGravityScale = 0.5f;

    /// <summary>
    /// Three upgrade levels built by InitDroneUpgradeValies: index 0 is no upgrade (0.0), and
    /// indices 1 and 2 come from FirstLevelDroneUpgrade and SecondLevelDroneUpgrade.
    /// </summary>
    public static float[] droneUpgradesValues;

    /// <summary>
    /// Parallel to droneUpgradesValues: the price at index n buys the level at the same index, so
    /// both arrays must keep the same length.
    /// </summary>
    public static uint[] droneUpgradesPrices;

    /// <summary>
    /// Linear map from 0 to 1 onto MinHealth..MaxHealth, truncated toward zero by the int cast. For
    /// example, 0.5 gives 12 * 0.5 + 3 = 9, and 0.23 gives 5.76, which becomes 5. Coefficients are
    /// not clamped, so values above 1 give more than MaxHealth.
    /// </summary>
    public static int GetHealthValue(float healthKoef)
    {
        return (int)((MaxHealth - MinHealth)* healthKoef + MinHealth);
    }

    /// <summary>
    /// Shares powerKoef with GetMaxVerticalSpeedValue, so one coefficient drives both the lift
    /// force and the vertical speed cap; 0.5 gives 8 * 0.5 + 3 = 7.
    /// </summary>
    public static float GetUpForceValue(float powerKoef)
    {
        return ((MaxUpForce - MinUpForce) * powerKoef + MinUpForce);
    }

    /// <summary>
    /// With the same powerKoef of 0.5 as in the up force example, the vertical cap is 8 * 0.5 + 5 =
    /// 9.
    /// </summary>
    public static float GetMaxVerticalSpeedValue(float powerKoef)
    {
        return ((MaxMaxVerticalSpeed - MinMaxVerticalSpeed) * powerKoef + MinMaxVerticalSpeed);
    }

    /// <summary>
    /// speedKoef feeds both this and GetMaxHorizontalSpeedValue; 0 returns MinSideForce (3) and 1
    /// returns MaxSideForce (11).
    /// </summary>
    public static float GetSideForceValue(float speedKoef)
    {
        return ((MaxSideForce - MinSideForce) * speedKoef + MinSideForce);
    }

    /// <summary>
    /// The range is 21 - 7 = 14, so a speedKoef of 0.5 gives 14 * 0.5 + 7 = 14.
    /// </summary>
    public static float GetMaxHorizontalSpeedValue(float speedKoef)
    {
        return ((MaxMaxHorizontalSpeed - MinMaxHorizontalSpeed) * speedKoef + MinMaxHorizontalSpeed);
    }

    /// <summary>
    /// Maps massKoef onto 0.1..0.5, so 0.5 gives 0.4 * 0.5 + 0.1 = 0.3; unlike GetHealthValue, the
    /// result stays a float.
    /// </summary>
    public static float GetGravityScaleValue(float massKoef)
    {
        return ((MaxGravityScale - MinGravityScale) * massKoef + MinGravityScale);
    }

    /// <summary>
    /// Recounted on every read by scanning allDrones for isBought, so it reflects purchase flags as
    /// they stand now rather than a cached total.
    /// </summary>
    public static int BoughtDrones
    {
        get
        {
            // Before InitDrones has filled the array, this returns 0 rather than throwing.
            if (allDrones == null || allDrones.Length == 0)
            {
                return 0;
            }
        
            int boughtDrones = 0;
        
            for (int i = 0, length = allDrones.Length; i < length; i++)
            {
                if (allDrones[i].isBought)
                {
                    boughtDrones++;
                }
            }
        
            return boughtDrones;
        }
    }

    /// <summary>
    /// The first upgrade level's coefficient is read from the current unlocked map when the upgrade
    /// table is built. Map 0 gives 0.3, then 0.2, 0.1 and 0.08 for maps 1 to 3, and any other id
    /// falls back to 0.2.
    /// </summary>
    private static float FirstLevelDroneUpgrade
    {
        get
        {
            
            switch(PlayerData.UnlockedMapId)
            {
                case(0):
                    {
                        return 0.3f;
                    }

                case(1):
                    {
                        return 0.2f;
                    }

                case(2):
                    {
                        return 0.1f;
                    }

                case(3):
                    {
                        return 0.08f;
                    }

                // Any map id outside 0 to 3 lands here, including ids above 3.
                default:
                    {
                        return 0.2f;
                    }
            }
        }

    }

    /// <summary>
    /// The second upgrade level for the same map; on each of maps 0 to 3 it is larger than the
    /// first level (for example 0.37 against 0.3 on map 0). The fallback is 0.2, the same as the
    /// first level's fallback.
    /// </summary>
    private static float SecondLevelDroneUpgrade
    {
        get
        {
            switch(PlayerData.UnlockedMapId)
            {
                case(0):
                    {
                        return 0.37f;
                    }

                case(1):
                    {
                        return 0.28f;
                    }

                case(2):
                    {
                        return 0.13f;
                    }

                case(3):
                    {
                        return 0.11f;
                    }

                default:
                    {
                        return 0.2f;
                    }
            }
        }

    }

    /// <summary>
    /// Order matters here. The upgrade table reads the unlocked map first, the drones are built
    /// before the part arrays, and the saved body and base purchases load only after the arrays
    /// they update exist.
    /// </summary>
    public static void InitDroneData()
    {
        // Reads PlayerData.UnlockedMapId now, so the map id must already be set before this call
        // for the intended coefficients to be chosen.
        InitDroneUpgradeValies();
        InitDrones();
        InitDroneCores();  
        InitDroneBodies(); 
        InitDroneBases();  
        // These two loaders run last, after InitDroneBodies and InitDroneBases have created the
        // arrays they work on.
        LoadFromPlayerPrefsBoughtDroneBodies();
        LoadFromPlayerPrefsBoughtDroneBases();
    }

    /// <summary>
    /// Rebuilds both upgrade tables from scratch. Calling it again after the unlocked map changes
    /// picks up that map's coefficients, because the two properties are evaluated only at this
    /// point.
    /// </summary>
    public static void InitDroneUpgradeValies() 
    {
        droneUpgradesValues = new float[] {0.0f, FirstLevelDroneUpgrade, SecondLevelDroneUpgrade};

        // Level 0 is free, matching its 0.0 value; levels 1 and 2 cost 250 and 750.
        droneUpgradesPrices = new uint[] {0 , 250 , 750};
    }

    /// <summary>
    /// Builds the sixteen catalogue drones with hard-coded stats, then lets each one load its
    /// power-ups and saved state. Each drone uses its own index 0 to 15 for core, default body,
    /// default base, current body, current base and droneIndex. They are grouped four per map: 0 to
    /// 3 on map 0, 4 to 7 on map 1, 8 to 11 on map 2 and 12 to 15 on map 3.
    /// </summary>
    private static void InitDrones()
    {
        // Sized for exactly sixteen drones; every slot 0 to 15 is assigned below before the final
        // loop reads them.
        allDrones = new Drone[16];

        // The single local is reassigned to a fresh new Drone() before each entry is filled, so
        // each array slot gets its own Drone rather than one shared object.
        Drone drone = new Drone();
        drone.name = "RR52D Big Eagle";
        drone.coreIndex = 0; 
        drone.defaultBodyIndex = 0;
        drone.defaultBaseIndex = 0;
        drone.currentBodyIndex = 0;
        drone.currentBaseIndex = 0;
        // Every drone starts unbought here; the loop at the end calls LoadFromPlayerPrefsDroneData
        // on each one only after all of its fields have been set.
        drone.isBought = false;
        drone.droneIndex = 0;
        // Map 0 drones cost 4000 to 4300 points. Later maps step up to 7600 to 8200, then 14000 to
        // 14600, then 21000 to 22200.
        drone.price = new Price { points = 4000};
        drone.supportedSkills = new byte[] {
            9,
            2,
            0
        };
        drone.healthBarValue = 0.23f;
        drone.defaultPowerBarValue = 0.14f;
        drone.defaultSpeedBarValue = 0.17f;
        drone.massBarValue = 0.20f;
        drone.map_id = 0;
        // Map 0 drones use 1 per battle; every drone on maps 1 to 3 uses 2.
        drone.batteryChargePerBattle = 1;

        allDrones[0] = drone;
        drone = new Drone();
        drone.name = "445RD The Bear";
        drone.coreIndex = 1; 
        drone.defaultBodyIndex = 1;
        drone.defaultBaseIndex = 1;
        drone.currentBodyIndex = 1;
        drone.currentBaseIndex = 1;
        drone.isBought = false;
        drone.droneIndex = 1;
        drone.price = new Price { points = 4200};
        drone.supportedSkills = new byte[] {
            9,
            4,
            2,
            255
        };
        // Only some drones get customPowerUpSlotIds. In each drone here, the list has as many
        // entries as there are 255 values in its supportedSkills, for example one entry against
        // one 255 for this drone.
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            3
            });
        drone.healthBarValue = 0.25f;
        drone.defaultPowerBarValue = 0.17f;
        drone.defaultSpeedBarValue = 0.18f;
        drone.massBarValue = 0.24f;
        drone.map_id = 0;
        drone.batteryChargePerBattle = 1;
        allDrones[1] = drone;
        drone = new Drone();
        drone.name = "YRRD2 Crow";
        drone.coreIndex = 2; 
        drone.defaultBodyIndex = 2;
        drone.defaultBaseIndex = 2;
        drone.currentBodyIndex = 2;
        drone.currentBaseIndex = 2;
        drone.isBought = false;
        drone.droneIndex = 2;
        drone.price = new Price { points = 4000};
        drone.supportedSkills = new byte[] {
            1,
            4,
            0,
            255,
            255
        };
        // Two entries here, matching the two 255 values in this drone's supportedSkills.
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            3,
            4
            });
        drone.healthBarValue = 0.23f;
        drone.defaultPowerBarValue = 0.16f;
        drone.defaultSpeedBarValue = 0.19f;
        drone.massBarValue = 0.30f;

        drone.map_id = 0;
        drone.batteryChargePerBattle = 1;
        allDrones[2] = drone;
        drone = new Drone();
        drone.name = "K82RD Charger";
        drone.coreIndex = 3; 
        drone.defaultBodyIndex = 3;
        drone.defaultBaseIndex = 3;
        drone.currentBodyIndex = 3;
        drone.currentBaseIndex = 3;
        drone.isBought = false;
        drone.droneIndex = 3;
        drone.price = new Price { points = 4300};
        drone.supportedSkills = new byte[] {
            1,
            4,
            2,
            0
        };
        drone.healthBarValue = 0.25f;
        drone.defaultPowerBarValue = 0.18f;
        drone.defaultSpeedBarValue = 0.18f;
        drone.massBarValue = 0.30f;
        drone.map_id = 0;
        drone.batteryChargePerBattle = 1;
        allDrones[3] = drone;
        drone = new Drone();
        drone.name = "Y8RD2 Phantom";
        drone.coreIndex = 4; 
        drone.defaultBodyIndex = 4;
        drone.defaultBaseIndex = 4;
        drone.currentBodyIndex = 4;
        drone.currentBaseIndex = 4;
        drone.isBought = false;
        drone.droneIndex = 4;
        drone.price = new Price { points = 7600};
        drone.supportedSkills = new byte[] {
            9,
            255,
            1,
            0,
            255
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            1,
            4
            });
        // Bar values rise with map_id: map 0 drones sit around 0.14 to 0.30, map 1 around 0.40 to
        // 0.58, map 2 around 0.65 to 0.82 and map 3 around 0.78 to 0.98.
        drone.healthBarValue = 0.45f;
        drone.defaultPowerBarValue = 0.45f;
        drone.defaultSpeedBarValue = 0.46f;
        drone.massBarValue = 0.50f;

        drone.map_id = 1;
        drone.batteryChargePerBattle = 2;
        // Only the first drone of maps 1, 2 and 3 (indices 4, 8 and 12) sets earlyUnlockPrice,
        // priced at 85, 290 and 680 diamonds.
        drone.earlyUnlockPrice = new Price { diamonds = 85 };
        allDrones[4] = drone;
        drone = new Drone();
        drone.name = "2KY22 The Barrel";
        drone.coreIndex = 5; 
        drone.defaultBodyIndex = 5;
        drone.defaultBaseIndex = 5;
        drone.currentBodyIndex = 5;
        drone.currentBaseIndex = 5;
        drone.isBought = false;
        drone.droneIndex = 5;
        drone.price = new Price { points = 8000};
        drone.supportedSkills = new byte[] {
            7,
            9,
            2,
            14,
            3
        };
        drone.healthBarValue = 0.48f;
        drone.defaultPowerBarValue = 0.43f;
        drone.defaultSpeedBarValue = 0.40f;
        // Drones with no 255 values in supportedSkills, like this one, leave customPowerUpSlotIds
        // unset.
        drone.massBarValue = 0.420f;

        drone.map_id = 1;
        drone.batteryChargePerBattle = 2;
        allDrones[5] = drone;
        drone = new Drone();
        drone.name = "PR48Y Night Eye";
        drone.coreIndex = 6; 
        drone.defaultBodyIndex = 6;
        drone.defaultBaseIndex = 6;
        drone.currentBodyIndex = 6;
        drone.currentBaseIndex = 6;
        drone.isBought = false;
        drone.droneIndex = 6;
        drone.price = new Price { points = 7800};
        drone.supportedSkills = new byte[] {
            7,
            1,
            2,
            14,
            0,
            255
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            5
            });
        drone.healthBarValue = 0.58f;
        drone.defaultPowerBarValue = 0.47f;
        drone.defaultSpeedBarValue = 0.48f;
        drone.massBarValue = 0.450f;

        drone.map_id = 1;
        drone.batteryChargePerBattle = 2;
        allDrones[6] = drone;
        drone = new Drone();
        drone.name = "NN40K Hunter";
        drone.coreIndex = 7; 
        drone.defaultBodyIndex = 7;
        drone.defaultBaseIndex = 7;
        drone.currentBodyIndex = 7;
        drone.currentBaseIndex = 7;
        drone.isBought = false;
        drone.droneIndex = 7;
        drone.price = new Price { points = 8200};
        drone.supportedSkills = new byte[] {
            13,
            14,
            0,
            9,
            2
        };
        drone.healthBarValue = 0.52f;
        drone.defaultPowerBarValue = 0.44f;
        drone.defaultSpeedBarValue = 0.44f;
        drone.massBarValue = 0.550f;
        drone.map_id = 1;
        drone.batteryChargePerBattle = 2;
        allDrones[7] = drone;
        drone = new Drone();
        drone.name = "M42RD Cold Wings";
        drone.coreIndex = 8; 
        drone.defaultBodyIndex = 8;
        drone.defaultBaseIndex = 8;
        drone.currentBodyIndex = 8;
        drone.currentBaseIndex = 8;
        drone.isBought = false;
        drone.droneIndex = 8;
        drone.price = new Price { points = 14000};
        drone.supportedSkills = new byte[] {
            5,
            9,
            4,
            7,
            6,
            13,
            255
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            6
            });
        drone.healthBarValue = 0.75f;
        drone.defaultPowerBarValue = 0.68f;
        drone.defaultSpeedBarValue = 0.66f;
        drone.massBarValue = 0.820f;
        drone.map_id = 2;
        drone.batteryChargePerBattle = 2;
        // Same early-unlock pattern as index 4, applied here to the first map 2 drone.
        drone.earlyUnlockPrice = new Price { diamonds = 290 };
        allDrones[8] = drone;
        drone = new Drone();
        drone.name = "MMK88 The Torque";
        drone.coreIndex = 9; 
        drone.defaultBodyIndex = 9;
        drone.defaultBaseIndex = 9;
        drone.currentBodyIndex = 9;
        drone.currentBaseIndex = 9;
        drone.isBought = false;
        drone.droneIndex = 9;
        drone.price = new Price { points = 14400};
        drone.supportedSkills = new byte[] {
            0,
            255,
            14,
            9,
            1,
            2,
            255
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            1,
            6
            });
        drone.healthBarValue = 0.70f;
        drone.defaultPowerBarValue = 0.69f;
        drone.defaultSpeedBarValue = 0.650f;
        drone.massBarValue = 0.78f;

        drone.map_id = 2;
        drone.batteryChargePerBattle = 2;
        allDrones[9] = drone;
        drone = new Drone();
        drone.name = "RDK44 D-Train";
        drone.coreIndex = 10; 
        drone.defaultBodyIndex = 10;
        drone.defaultBaseIndex = 10;
        drone.currentBodyIndex = 10;
        drone.currentBaseIndex = 10;
        drone.isBought = false;
        drone.droneIndex = 10;
        drone.price = new Price { points = 14600};
        drone.supportedSkills = new byte[] {
            3,
            4,
            14,
            3,
            9,
            5
        };
        drone.healthBarValue = 0.79f;
        drone.defaultPowerBarValue = 0.68f;
        drone.defaultSpeedBarValue = 0.670f;
        drone.massBarValue = 0.780f;
        drone.map_id = 2;
        drone.batteryChargePerBattle = 2;
        allDrones[10] = drone;
        drone = new Drone();
        drone.name = "QK52R SkyLord";
        drone.coreIndex = 11; 
        drone.defaultBodyIndex = 11;
        drone.defaultBaseIndex = 11;
        drone.currentBodyIndex = 11;
        drone.currentBaseIndex = 11;
        drone.isBought = false;
        drone.droneIndex = 11;
        drone.price = new Price { points = 14200};
        drone.supportedSkills = new byte[] {
            14,
            1,
            255,
            4,
            255
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            2,
            4
            });
        drone.healthBarValue = 0.71f;
        drone.defaultPowerBarValue = 0.67f;
        drone.defaultSpeedBarValue = 0.69f;
        drone.massBarValue = 0.700f;
        drone.map_id = 2;
        drone.batteryChargePerBattle = 2;
        allDrones[11] = drone;
        drone = new Drone();
        drone.name = "F53AR Black Hole";
        drone.coreIndex = 12; 
        drone.defaultBodyIndex = 12;
        drone.defaultBaseIndex = 12;
        drone.currentBodyIndex = 12;
        drone.currentBaseIndex = 12;
        drone.isBought = false;
        drone.droneIndex = 12;
        drone.price = new Price { points = 21000};
        drone.supportedSkills = new byte[] {
            4,
            12,
            5,
            7,
            15,
            14,
            9
        };
        drone.healthBarValue = 0.90f;
        drone.defaultPowerBarValue = 0.79f;
        drone.defaultSpeedBarValue = 0.780f;
        drone.massBarValue = 0.930f;
        drone.map_id = 3;
        drone.batteryChargePerBattle = 2;
        // The third and last drone with earlyUnlockPrice, the first one on map 3.
        drone.earlyUnlockPrice = new Price { diamonds = 680 };
        allDrones[12] = drone;
        drone = new Drone();
        drone.name = "T748K Grasshopper";
        drone.coreIndex = 13; 
        drone.defaultBodyIndex = 13;
        drone.defaultBaseIndex = 13;
        drone.currentBodyIndex = 13;
        drone.currentBaseIndex = 13;
        drone.isBought = false;
        drone.droneIndex = 13;
        drone.price = new Price { points = 21600};
        drone.supportedSkills = new byte[] {
            15,
            9,
            5,
            255,
            255,
            13,
            14
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            3,
            4
            });
        drone.healthBarValue = 0.94f;
        drone.defaultPowerBarValue = 0.80f;
        drone.defaultSpeedBarValue = 0.800f;
        drone.massBarValue = 0.920f;
        drone.map_id = 3;
        drone.batteryChargePerBattle = 2;
        allDrones[13] = drone;
        drone = new Drone();
        drone.name = "S500PR Mosquito";
        drone.coreIndex = 14; 
        drone.defaultBodyIndex = 14;
        drone.defaultBaseIndex = 14;
        drone.currentBodyIndex = 14;
        drone.currentBaseIndex = 14;
        drone.isBought = false;
        drone.droneIndex = 14;
        drone.price = new Price { points = 22000};
        drone.supportedSkills = new byte[] {
            255,
            2,
            14,
            3,
            1,
            5,
            9
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            0
            });
        drone.healthBarValue = 0.96f;
        drone.defaultPowerBarValue = 0.810f;
        drone.defaultSpeedBarValue = 0.800f;
        drone.massBarValue = 0.980f;
        drone.map_id = 3;
        drone.batteryChargePerBattle = 2;
        allDrones[14] = drone;
        drone = new Drone();
        drone.name = "L57EQ South Wind";
        drone.coreIndex = 15; 
        drone.defaultBodyIndex = 15;
        drone.defaultBaseIndex = 15;
        drone.currentBodyIndex = 15;
        drone.currentBaseIndex = 15;
        drone.isBought = false;
        drone.droneIndex = 15;
        drone.price = new Price { points = 22200};
        drone.supportedSkills = new byte[] {
            2,
            8,
            15,
            9,
            1,
            255,
            255
        };
        drone.customPowerUpSlotIds = new System.Collections.Generic.List<byte>(new byte[] {
            5,
            6
            });
        drone.healthBarValue = 0.96f;
        drone.defaultPowerBarValue = 0.790f;
        drone.defaultSpeedBarValue = 0.810f;
        drone.massBarValue = 0.910f;
        drone.map_id = 3;
        drone.batteryChargePerBattle = 2;
        allDrones[15] = drone;

        // Runs only after all sixteen entries exist. Each drone's power-ups and saved data
        // therefore load on top of the hard-coded defaults above, rather than being overwritten by
        // them.
        for (int i = 0, count = allDrones.Length; i < count; i++)
        {
            drone = allDrones[i];
            drone.LoadAllSupportedPowerUps();
            drone.LoadFromPlayerPrefsDroneData();
        }
    }
}
