/*
 * Decodes the byte data of assigned TextAssets into point arrays at startup and exposes them
 * through the static use field. Awake stores this instance in use, converts each asset with
 * Vector.BytesToVector3Array or BytesToVector2Array, fills the obstacle and tank-part jagged
 * arrays, and sets fixed tables for part positions and reticle points. Code reading use must run
 * after this Awake, since before it the point fields hold only what the constructor set.
 */
using UnityEngine;

[System.Serializable]
public class LineData:MonoBehaviour{
/// <summary>
/// Holds the latest instance whose Awake has run, and stays null until one has.
/// </summary>
public static LineData use;  
  public TextAsset tank;
  public TextAsset tankRadar;
  public TextAsset supertank;
  public TextAsset shell;
  public TextAsset saucer;
  public TextAsset[] obstacles;
  public TextAsset[] tankParts;
  public TextAsset title;
  public TextAsset mountains;
  public TextAsset life;
  public Vector3[][] shapePoints;
  public Vector3[] radarPoints;
  public Vector3[] tankPoints;
  public Vector3[] supertankPoints;
  public Vector3[] saucerPoints;
  public Vector2[] mountainPoints;
  public Vector3[][] partPoints;
  public Vector3[] shellPoints;
  public Vector3[] titlePoints;
  public Vector2[] lifePoints;
  public Vector2[] reticleNormalPoints;
  public Vector2[] reticleActivePoints;
  public Vector3[] partLocations;
  public float[] shapeSizeY;
  /// <summary>
  /// Gives both jagged arrays a value from MultiDim.JaggedVector3(0) before Awake replaces them.
  /// </summary>
  public LineData(){
    shapePoints = MultiDim.JaggedVector3(0);
    partPoints = MultiDim.JaggedVector3(0);
  }
  public void Awake(){
    use = this;
    radarPoints = Vector.BytesToVector3Array(tankRadar.bytes);
    tankPoints = Vector.BytesToVector3Array(tank.bytes);
    supertankPoints = Vector.BytesToVector3Array(supertank.bytes);
    shellPoints = Vector.BytesToVector3Array(shell.bytes);
    saucerPoints = Vector.BytesToVector3Array(saucer.bytes);
    titlePoints = Vector.BytesToVector3Array(title.bytes);
    mountainPoints = Vector.BytesToVector2Array(mountains.bytes);
    lifePoints = Vector.BytesToVector2Array(life.bytes);
    // Holds four values, the same count as the obstacle shapes decoded below.
    shapeSizeY = new float[]{1,.5f,1,1};
    shapePoints = MultiDim.JaggedVector3(4);
    
    
    
    // Reads obstacles[0] through obstacles[3], so the obstacles array needs at least four assets
    // or this throws.
    for(var i = 0; i < 4; i++)shapePoints[i] = Vector.BytesToVector3Array(obstacles[i].bytes);
    // Holds seven positions, the same count as the tankParts entries decoded below.
    partLocations = new Vector3[]{
      new Vector3(-.02f,3.17f,-1.52f),
      new Vector3(0,1.91f,-.12f),
      new Vector3(0,1.8f,-2.29f),
      new Vector3(-.6f,-.36f,.13f),
      new Vector3(.84f,-.75f,3f),
      new Vector3(-1.3f,-.79f,-2.35f),
      new Vector3(1.12f,0,-1.89f)
    };
    partPoints = MultiDim.JaggedVector3(7);
    // Needs at least seven tankParts assets, or indexing throws here.
    for(var i = 0; i < 7; i++)partPoints[i] = Vector.BytesToVector3Array(tankParts[i].bytes);
    reticleNormalPoints = new Vector2[]{
      new Vector2(25.8f,17.8f),  
      new Vector2(38f,17.8f),
      new Vector2(25.8f,17.8f),  
      new Vector2(25.8f,20.5f),
      new Vector2(38f,17.8f),  
      new Vector2(38f,20.5f),
      new Vector2(32f,11.8f),  
      new Vector2(32f,17.8f),
      
      new Vector2(25.8f,30.2f),  
      new Vector2(38f,30.2f),
      new Vector2(25.8f,27.6f),  
      new Vector2(25.8f,30.2f),
      new Vector2(38f,27.6f),  
      new Vector2(38f,30.2f),
      new Vector2(32f,30.2f),  
      new Vector2(32f,36.2f)
    };  
    // Matches the normal reticle's sixteen points except at indices 3, 5, 10 and 12, then appends
    // four more points.
    reticleActivePoints = new Vector2[]{
      new Vector2(25.8f,17.8f),
      new Vector2(38f,17.8f),
      new Vector2(25.8f,17.8f),
      new Vector2(28.3f,22.8f),
      new Vector2(38f,17.8f),
      new Vector2(35.5f,22.8f),
      new Vector2(32f,11.8f),
      new Vector2(32f,17.8f),
        
      new Vector2(25.8f,30.2f),
      new Vector2(38f,30.2f),
      new Vector2(28.3f,25.2f),
      new Vector2(25.8f,30.2f),
      new Vector2(35.5f,25.2f),
      new Vector2(38f,30.2f),
      new Vector2(32f,30.2f),
      new Vector2(32f,36.2f),
      
      new Vector2(32f,17.8f),
      new Vector2(32f,20.8f),
      new Vector2(32f,30.2f),
      new Vector2(32f,27.2f)
    };  
    
  }
}
