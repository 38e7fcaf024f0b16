/*
 * Measures, once at start, how long each way of loading the element and module databases takes,
 * with each profiler timer covering only its own using block.
 */
using UnityEngine;

public class TestLoadTimes : MonoBehaviour 
{
    GameElementDatabase gameElementDatabase;
    ModuleDatabase moduleDatabase;
    BasicProfiler profiler;

    void Start()
    {
        GameElementDatabase loadedElementDatabase;
        using ( BasicProfilerTimer profilerTimer = new BasicProfilerTimer( "GameElementDatabase" ) )
        {
            GameObject databaseObject = Resources.Load( "Game/GameElementDatabase", typeof( GameObject ) ) as GameObject;
            loadedElementDatabase = databaseObject.GetComponent<GameElementDatabase>();
            // The created element database is passed to the binary module load below.
            loadedElementDatabase.CreateObjects( transform, 0 );
        }

        using ( BasicProfilerTimer profilerTimer = new BasicProfilerTimer( "Resources.Load<TextAsset>" ) )
        {
            // Times only the loading of the asset that the next step reads under the same name.
            TextAsset textAsset = Resources.Load<TextAsset>( "ModuleDatabaseBinary" );
        }

        using ( BasicProfilerTimer profilerTimer = new BasicProfilerTimer( "ModuleDatabaseBinary" ) )
        {
            moduleDatabase = ModuleDatabase.LoadModuleDatabase( "ModuleDatabaseBinary", loadedElementDatabase );
        }

        using ( BasicProfilerTimer profilerTimer = new BasicProfilerTimer( "ModuleDatabase" ) )
        {
            // This result overwrites the binary-loaded database in the field.
            moduleDatabase = Resources.Load( "ModuleDatabase", typeof( ModuleDatabase ) ) as ModuleDatabase;
        }
    }

    void Update()
    {
    }
}
