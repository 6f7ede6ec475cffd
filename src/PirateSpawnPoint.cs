/*
 * Spawns at most one enemy when the object starts, chosen by the current difficulty. SpawnSettings
 * is indexed by Difficulty.CurrentDifficulty. The selected SpawnProps first rolls whether anything
 * appears, then picks a pirate type by cumulative chance and looks up its PirateProperties. Spawn
 * offsets the position within the configured area, asks the properties for a shape, and
 * instantiates an animal, fire or pirate prefab, configuring the pirate's AI from the properties.
 */
using UnityEngine;
using Ixrito.Core.Random ;

public class PirateSpawnPoint : MonoBehaviour
{
    [System.Serializable]
	public class SpawnProps 
	{
        public float ChanceToSpawnAtAll;
        public float[] ChanceForPirateType;
        public PirateProperties.NAME[] Pirate;

        public PirateProperties GetPirate()
		{
			PirateProperties	pirateProps = null ;
			float				p ;
			float				total ;
			int					index = 0 ;
			bool				found = false ;

            // A failed roll returns null, and the caller then spawns nothing.
            if (Random.value <= ChanceToSpawnAtAll)
			{
				p = Random.value ;
				total = 0.0f ;
				// Cumulative pick: with chances {0.5, 0.3, 0.2} and p = 0.7, the totals are 0.5
				// and then 0.8, so index 1 is chosen. If p exceeds the sum of all chances, nothing
				// matches and index stays 0.
				for (int i=0 ; i<ChanceForPirateType.Length && !found ; i++)
				{
					total += ChanceForPirateType[i] ;
					if (p <= total)
					{
						index = i ;
						found = true ;
					}
				}

				pirateProps = PirateList.PirateByName(Pirate[index]) ;
			}

            return pirateProps;
		}
	}

    public float AreaWidth;
    public float AreaHeight;

    [SerializeField]
    public SpawnProps[] SpawnSettings;

    private void Start() 
	{
		Spawn() ;
	}

    public void Spawn() 
	{
		Vector3				pos ;
		CellAI				ai ;
		GameObject			pirate ;
		PirateProperties 	pirateProps ;

		// A difficulty outside the array's range spawns nothing instead of raising an index error.
		if (Difficulty.CurrentDifficulty < 0 || Difficulty.CurrentDifficulty >= SpawnSettings.Length)
		{
			pirateProps = null ;
		}
		else
		{
			pirateProps = SpawnSettings[Difficulty.CurrentDifficulty].GetPirate() ;
		}

		if (pirateProps != null)
        {
			pos = transform.position;
			
	        // A zero width or height keeps that axis at the spawn point; otherwise the offset
	        // spans half the size either way.
	        if (AreaWidth != 0.0f)
	            pos.x += Random.Range(-AreaWidth / 2.0f, AreaWidth / 2.0f);
	
	        if (AreaHeight != 0.0f)
	            pos.y += Random.Range(-AreaHeight / 2.0f, AreaHeight / 2.0f);

			CellShapeList.SHAPE shape = pirateProps.Pirate() ;
      
	        if (shape == CellShapeList.SHAPE.PIG || shape == CellShapeList.SHAPE.CHICKEN)
	        {
	            pirate = Instantiate(PirateList.AnimalPrefab, pos, Quaternion.identity) as GameObject;
				pirate.GetComponent<Cell>().SetShape(shape) ;
				pirate.GetComponent<Cell>().SetMass(50) ;
			}
	        else if (shape == CellShapeList.SHAPE.FIRE)
	        {
	            pirate = Instantiate(PirateList.FirePrefab, pos, Quaternion.identity) as GameObject;
				// Only fire is parented to the spawn point.
				pirate.transform.parent = transform ;
			}
			else 
	        {
	            pirate = Instantiate(PirateList.PiratePrefab, pos, Quaternion.identity) as GameObject;
				pirate.GetComponent<Cell>().SetMass(50) ;
	            ai = pirate.GetComponent<CellAI>();
	            ai.SetSpeedMode(CellAI.SPEED_MODE.RANDOM, pirateProps.ChargeSpeed.Min, pirateProps.ChargeSpeed.Max);
	            ai.SetBehaviour(pirateProps.Behaviour);
	            // The first and third arguments are separate draws from the attack interval range.
	            ai.SetAttackRate(pirateProps.AttackInterval.GetRandomValue(),
	                             pirateProps.AttackDuration.GetRandomValue(),
	                             pirateProps.AttackInterval.GetRandomValue());
	
	            ai.SetRunAwaySpeed(pirateProps.RunAwaySpeed);
	
	            ai.SetShape(shape);
	
	            if (!pirateProps.Shield)
	                ai.DestroyShield();
	            else
	                ai.GetComponentInChildren<DestructableObject>()._health = pirateProps.ShieldHealth;
	
	            ai.HasBombs = pirateProps.Bomb;
	        }
		}
    }
}
