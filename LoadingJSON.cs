/*
 * Loads the game configuration text through PlayerDataFile and decodes it with MiniParseJSON into
 * nested Hashtables and ArrayLists. It then turns that into a RootObject of special cars and
 * difficulties. Building is reflection-based: BuildProperty matches JSON keys to public property
 * names and recurses into lists through AssignListProperty. One shared instance from GetInstance
 * holds the result in root. The lookup methods read from root and find no config entries until
 * Parse has succeeded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadingJSON {

    /// <summary>
    /// Used only in error messages; the text itself comes from PlayerDataFile.
    /// </summary>
    private const string FILE_NAME = "config.json";
    /// <summary>
    /// Built-in car names that get fixed HUD values when the config has no entry for them.
    /// </summary>
    public const string FEATURE_CAR_CAPONE	= "capone";
	public const string FEATURE_CAR_ELIOT 	= "eliot";
	public const string FEATURE_CAR_INDY 	= "indy";
	public const string FEATURE_CAR_WINGY 	= "wingy";
     
    /// <summary>
    /// Compared with Difficulty.type, so the JSON must use 0, 1 and 2.
    /// </summary>
    public enum DIFFICULTY_MODE : int {
        EASY = 0,
        NORMAL,
        HARD
    };

    private static LoadingJSON _instance = null;
    private LoadingJSON()
    {

    }
    public RootObject root { get; set; }
    /// <summary>
    /// Created on first call and shared afterwards; root stays null until Parse runs.
    /// </summary>
    public static LoadingJSON GetInstance()
    {
        if (_instance == null){
            _instance = new LoadingJSON();
        }
        return _instance;
    }

    /// <summary>
    /// Any exception, such as one from a missing resource, becomes null, which Parse reports as a
    /// load error.
    /// </summary>
    private string Load()
    {
        try
        {
            PlayerDataFile playerData = new PlayerDataFile();
            return playerData.LoadPlayerDataWithoutEncry();
        }
        catch(Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Creates the type with its parameterless constructor and fills each public property whose
    /// exact name is a key in obj. E.g. an object with track and a one-element slots array gives a
    /// Track whose slots list holds one Slot built from that element.
    /// </summary>
    object BuildProperty(Hashtable obj, Type property)
    {
        object result = Activator.CreateInstance(property);

        System.Reflection.PropertyInfo[] fields = property.GetProperties();

        for (int i = 0; i < fields.Length; i++)
        {
            if (obj[fields[i].Name] != null)
            {
                // Array elements must be JSON objects: each is cast to Hashtable and built
                // recursively as the list's element type.
                if (obj[fields[i].Name] is ArrayList)
                {
                    ArrayList itens = (ArrayList)obj[fields[i].Name];
                    object newLst  = null;
                    string nameType = AssignListProperty(result, fields[i].Name, ref newLst);
                    for (int j = 0; j < itens.Count; j++)
                    {
                        object propItem = BuildProperty((Hashtable)itens[j],Type.GetType(nameType));
                        newLst.GetType().GetMethod("Add").Invoke(newLst, new object[] { propItem });
                    }
                    fields[i].SetValue(result, newLst, null);
                }
                else
                {
                    // Scalars go through Convert.ChangeType to the property's type, e.g. a JSON
                    // number into the int Difficulty.type. Absent or null keys leave the default.
                    fields[i].SetValue(result, Convert.ChangeType(obj[fields[i].Name], fields[i].PropertyType), null);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Creates a List of the property's first generic argument, stores it on obj at once, and
    /// returns that argument's full name for Type.GetType. The property must be generic, like
    /// List&lt;Slot&gt;.
    /// </summary>
    private string AssignListProperty(object obj, string propName, ref object newList)
    {   
        System.Reflection.PropertyInfo pInf = obj.GetType().GetProperty(propName);
        
        Type generic = typeof(List<>);
        Type[] args = pInf.PropertyType.GetGenericArguments();          
        Type genericType = generic.MakeGenericType(args);
        newList = Activator.CreateInstance(genericType);
        pInf.SetValue(obj, newList, null);

        return args[0].FullName;
    }

    /// <summary>
    /// Only HARD mode is served; EASY and NORMAL return null. E.g. track 1, slot 3 returns
    /// tracks[1].slots[3] from the first type-2 difficulty that has that slot.
    /// </summary>
    public Slot GetSlotConfiguration(int track, int slot, DIFFICULTY_MODE mode)
    {
        if(mode == DIFFICULTY_MODE.HARD && root != null)
        {
            for(int i = 0; i < root.difficulties.Count; i++)
            {
                // Track is bounds-checked here; an out-of-range slot falls through the inner loop
                // and ends in null.
                if(root.difficulties[i].type == (int)mode && track >= 0 && track < root.difficulties[i].tracks.Count)
                {
                    for( int j = 0; j < root.difficulties[i].tracks[track].slots.Count; j++)
                    {
                        if(slot == j)
                        {
                            return root.difficulties[i].tracks[track].slots[j];
                        }
                    }
                }
            }
        }
        return null;
    }

	public Specialcar GetSpecialCarByName(string name) {
		if(root == null) {
			return null;
		}
		if(root.specialcar==null || root.specialcar.Count<0) {
			return null;
		}
		for(int i = 0; i < root.specialcar.Count; i++) {
			if(root.specialcar[i].name == name) {
				return root.specialcar[i];
			}
		}
		return null;
	}



	/// <summary>
	/// For a config car, scores come from its numeric strings. Chassi 2, engine 3, wheel 2 and id 5
	/// give speed (1+1+3)/10/1.4+0.1 ≈ 0.457, handling (1+2+1.5)/10/1.4+0.1 ≈ 0.421, and grip
	/// (1+2+3×2)/25.5 ≈ 0.353. The Parse calls throw on non-numeric text.
	/// </summary>
	public bool ChangeHUDForSpecialCar(string name, ref UISlider speed, ref UISlider handling, ref UISlider grip) {
		Specialcar car = GetSpecialCarByName(name);
		if(car != null) {

			float chassi = float.Parse(car.chassi);
			float engine = float.Parse(car.engine);
			float wheel = float.Parse(car.wheel);
			float id = int.Parse(car.id);

			speed.Value = ((1 + (chassi/2) + engine)/10 / 1.4f) + (id/50);
			handling.Value = ((1 + (chassi) + (engine/2))/10 / 1.4f) + (id/50);
			grip.Value = (1 + (chassi) + (wheel) + wheel + (wheel/2) + (wheel/2)) / 25.5f;
			return true;
		} else if(name == FEATURE_CAR_WINGY) {
				speed.Value = 1.0f;
                handling.Value = 0.95f;
                grip.Value = 0.8f;
		} else if(name == FEATURE_CAR_INDY) {
				speed.Value = 0.95f;
                handling.Value = 0.9f;
                grip.Value = 0.9f;
		} else if(name == FEATURE_CAR_ELIOT || name == FEATURE_CAR_CAPONE) {
				speed.Value = 0.85f;
                handling.Value = 0.8f;
                grip.Value = 1.0f;
		}
		return false;
	}

    /// <summary>
    /// Takes the first difficulty, in file order and of any mode, that has more than track tracks.
    /// </summary>
    public List<Slot> GetSlotConfigurationByTrack(int track)
    {
        if(root != null)
        {
            for(int i = 0; i < root.difficulties.Count; i++)
            {
                if(track < root.difficulties[i].tracks.Count)
                {
                    return root.difficulties[i].tracks[track].slots;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Must run before the lookups. Returns false with a logged error if the text is missing or its
    /// top level is not a JSON object.
    /// </summary>
    public bool Parse()
    {
        string file = Load();

        if (file == null)
        {
            Debug.LogError("Erro ao fazer o loading do arquivo: "+ FILE_NAME);
            return false;
        }
        object obj = MiniParseJSON.JsonDecode(file);
        if (obj == null || !(obj is Hashtable))
        {
            Debug.LogError("Erro ao fazer o parsing do JSON: "+ FILE_NAME);
            return false;
        }
        // Each call starts a new root; a missing key leaves that list null, and Parse still
        // returns true.
        root = new RootObject();
        Hashtable itens = (Hashtable)obj;
        if(itens.Contains("specialcar") && itens["specialcar"] is ArrayList)
        {
            ArrayList specialcars = (ArrayList)itens["specialcar"];
			
			root.specialcar = new List<Specialcar>();
            for(int i = 0; i < specialcars.Count; i++)
            {
                Hashtable hashTable = (Hashtable)specialcars[i];
                Specialcar specialcar = (Specialcar)BuildProperty(hashTable,typeof(Specialcar));
                root.specialcar.Add(specialcar);
            }
        }

        if(itens.Contains("difficulties") && itens["difficulties"] is ArrayList)
        {
            ArrayList difficulties = (ArrayList)itens["difficulties"];
            
            root.difficulties = new List<Difficulty>();
            for(int i = 0; i < difficulties.Count; i++)
            {
                Hashtable hashTable = (Hashtable)difficulties[i];
                Difficulty difficulty = (Difficulty)BuildProperty(hashTable,typeof(Difficulty));
                root.difficulties.Add(difficulty);
            }
        }

        return true;
    }
}
