/*
 * Links the battle to the ReGemController singleton. A MonoBehaviour singleton passes battle
 * events such as boss warnings, fever mode, time scaling, tutorial gem layouts and AI mode to the
 * gem controller, and most calls are skipped until the controller exists and reports isInit.
 * initReGemController chooses the gem supply callbacks by game mode. In coop, only the Photon
 * master client picks spawn slots, and every client creates the gems from a buffered RPC. In real
 * PVP, each client creates its own gems locally and sends them to the others, who place them on
 * their enemy grid. CreateGemInput carries positions and gem functions through protobuf, storing
 * each grid slot as an index pair.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using UnityEngine;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Utilities;
using ProtoBuf;


public class RG_Ingame_BattleToGemBridge : MonoBehaviour
{

	/// <summary>
	/// Awake overwrites this with the newest instance, and OnDestroy sets it to null.
	/// </summary>
	private static RG_Ingame_BattleToGemBridge _instance;

	public static RG_Ingame_BattleToGemBridge Instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}


	/// <summary>
	/// Runs every frame and marks dead characters on the gem controller. It treats a character as
	/// dead when its CharaList entry is null or IsDead. Checking dieChars first means
	/// setCharAliveOrDead(i, true) runs once per index, not once per frame. The index i is the
	/// position in CharaList.
	/// </summary>
	void Update ()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			for (int i = 0; i < BattleContorller.Instance.CharaList.Count ; i++)
			{
				if ( BattleContorller.Instance.CharaList[i] == null || BattleContorller.Instance.CharaList[i].IsDead )
				{
					if ( !ReGemController.Instance.dieChars.Contains(i) )
					{
						ReGemController.Instance.setCharAliveOrDead( i , true );
					}
				}
			}
		}
	}

	/// <summary>
	/// Before the controller is initialised, the gem is dropped instead of queued.
	/// </summary>
	public void addOneSpecificGem( ReGemFuncBase gemFunc )
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.gemSupplier.presetGemGenerator.Enqueue( gemFunc );
		}
	}

	/// <summary>
	/// Loads the icons first, then initialises by mode. Coop gets both the slot checker and the
	/// networked creator. Real PVP gets only the local creator plus RPC, and its enemy controller
	/// gets the empty bridge and a checker that always returns an empty list. Every other mode gets
	/// no supply callbacks and is given a fixed starting grid.
	/// </summary>
	public void initReGemController()
	{
		setCharacterIcons( BattleContorller.Instance.CharaList );
		
		if ( BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight )
		{
			ReGemController.Instance.init( RG_Ingame_GemToBattleBridge.instance , supplier_funcCheckCreateGem , supplier_funcCreateGem  , true , false );
		}
		else if ( BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP  )
		{
			setEnemyIcons( BattleContorller.Instance.BattleEnemyList );
			ReGemController.Instance.init( RG_Ingame_GemToBattleBridge.instance , null , supplier_funcCreateGem_realPVP , false , true );
			ReGemController.Instance.enemyGemController.init( new RG_Empty_GemToBattleBridge() , (int targetCount)=>{ return new List<DorvimexTuple<Vector3, ReGemGridSlot>>() ;}  , null , false , false );
		}
		else
		{
			ReGemController.Instance.init( RG_Ingame_GemToBattleBridge.instance , null , null , false , false );
			// Every column but the last two is emptied, and each slot in the last two gets one gem
			// from the supplier. For example, with a width of 7, columns 0 to 4 are empty and
			// columns 5 and 6 are filled.
			for ( int j = 0 ; j < ReGemController.Instance.GEM_GRID_HEIGHT ; j ++ )
			{
				for (int i = 0; i < ReGemController.Instance.GEM_GRID_WIDTH ; i++)
				{
					ReGemGridSlot targetSlot = ReGemController.Instance.gemGrid.realGridSlots[i,j];
					if ( i < ReGemController.Instance.GEM_GRID_WIDTH - 2 ) targetSlot.forceSetSlotGem( null );
					else
					{
						List<ReGemFuncBase> gemFuncs = ReGemController.Instance.gemSupplier.getNextNGemFunc( 1 );
						targetSlot.forceSetSlotGem( gemFuncs[0] );
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike most methods here, these two do not check isInit.
	/// </summary>
	public void SetGemRecoverySpeed( float speed = 1 )
	{
		ReGemController.Instance.gemSupplier.SetSupplySpeed( speed );
	}
	public void SetRandomCreateGemChance( List<float> chanceList )
	{
		ReGemController.Instance.gemSupplier.SetRandomAdditionalGemChanceList ( chanceList );
	}

	public void initPVP_ReGemController()
	{
		if ( ReGemController.Instance != null )
		{
			Destroy( ReGemController.Instance );
		}
	}

	/// <summary>
	/// Rebuilds both sprite lists in unit order, so index k in each list belongs to unit k. The
	/// normal icon comes from the first skill's skillIcon, so every unit needs at least one skill.
	/// The ultimate icon name is "shero" plus the unit id; for example, id 12 gives "shero12".
	/// </summary>
	public void setCharacterIcons( List<BattleUnitController> units )
	{
		if ( ReGemController.Instance != null )
		{
			ReGemController.Instance.SPRITE_NORMAL_SKILLS.Clear();
			ReGemController.Instance.SPRITE_ULTIMATE_SKILLS.Clear();
			//-- Get icon of each character
			foreach ( BattleUnitController currentUnit in units )
			{
				string iconName = currentUnit.Unit.Data.m_skillList[ 0 ].excelData.skillIcon;
				Sprite iconSprite = ImageLoader.LoadSkillPicture( iconName );

				ReGemController.Instance.SPRITE_NORMAL_SKILLS.Add( iconSprite );

				string ultimateIconName = "shero" + currentUnit.Unit.Data.m_id;
				Sprite ultimateIconSprite = ImageLoader.LoadPlayerIcon( ultimateIconName );

				ReGemController.Instance.SPRITE_ULTIMATE_SKILLS.Add( ultimateIconSprite );

			}
		}
	}


	/// <summary>
	/// Does the same as setCharacterIcons, but fills the enemy controller's lists.
	/// </summary>
	public void setEnemyIcons( List<BattleUnitController> units )
	{
		if ( ReGemController.Instance != null )
		{
			ReGemController.Instance.enemyGemController.SPRITE_NORMAL_SKILLS.Clear();
			ReGemController.Instance.enemyGemController.SPRITE_ULTIMATE_SKILLS.Clear();
			//-- Get icon of each character
			foreach ( BattleUnitController currentUnit in units )
			{
				string iconName = currentUnit.Unit.Data.m_skillList[ 0 ].excelData.skillIcon;
				Sprite iconSprite = ImageLoader.LoadSkillPicture( iconName );

				ReGemController.Instance.enemyGemController.SPRITE_NORMAL_SKILLS.Add( iconSprite );

				string ultimateIconName = "shero" + currentUnit.Unit.Data.m_id;
				Sprite ultimateIconSprite = ImageLoader.LoadPlayerIcon( ultimateIconName );

				ReGemController.Instance.enemyGemController.SPRITE_ULTIMATE_SKILLS.Add( ultimateIconSprite );
			}
		}
	}


	public void onNormalWave()
	{

	}

	public void afterNormalWave()
	{

	}
	/// <summary>
	/// Locks every slot and drops any line being drawn, so no selection lasts through the warning.
	/// afterBossWarning unlocks all slots, which also overrides any per-slot ableToSelect set by
	/// ForceChangeGemValueByListOfStringList.
	/// </summary>
	public void onBossWarning()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			disableAllGemSlot();
			ReGemController.Instance.cancelGemLine();
		}
	}

	public void afterBossWarning()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			enableAllGemSlot();
		}
	}

	/// <summary>
	/// Turns off both the controller's interaction flag and each slot's selectability.
	/// </summary>
	public void endGame()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.isInteractble = false;
			disableAllGemSlot();
		}
	}

	public void setTimeFactor( float timeFactor )
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.controllerTimeFactor = timeFactor;
		}
	}

	/// <summary>
	/// Only blocks input and cancels the line. enterFeverMode later clears gems, restores input,
	/// switches the state machine into fever and notifies RG_Ingame_BridgeMaster.
	/// </summary>
	public void prepareFeverMode()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.isPlayerInteractble = false;
			ReGemController.Instance.cancelGemLine();
		}
	}

	/// <summary>
	/// Switches the state machine back to working while input stays off. exitFeverMode then clears
	/// both fever and normal gems and restores input.
	/// </summary>
	public void prepareCloseFeverMode()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.isPlayerInteractble = false;
			ReGemController.Instance.cancelGemLine();
			ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Fever_To_Working);
		}
	}

	public void enterFeverMode()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.clearToFeverGems();
			ReGemController.Instance.isPlayerInteractble = true;
			ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever);

			RG_Ingame_BridgeMaster.instance.enterFeverMode();
		}
	}

	public void exitFeverMode()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.clearToFeverGems();
			ReGemController.Instance.clearToNormalGems();
			ReGemController.Instance.isPlayerInteractble = true;

			RG_Ingame_BridgeMaster.instance.exitFeverMode();
		}
	}

	/// <summary>
	/// Maps a row-major table index to grid (x, y), with the table's first row placed at the
	/// highest y. For example, with width 6 and height 5, index 8 gives y = 5 - 1 - 1 = 3 and x = 8
	/// % 6 = 2, so the result is (2, 3).
	/// </summary>
	public DorvimexTuple<int,int> transfromExcelIndexToGridIndex( int excelIndex )
	{
		int height = ReGemController.Instance.GEM_GRID_HEIGHT - 1 - (excelIndex / ReGemController.Instance.GEM_GRID_WIDTH);
		int width = excelIndex % ReGemController.Instance.GEM_GRID_WIDTH;

		return new DorvimexTuple<int, int>( width , height );
	}

	/// <summary>
	/// Any exception, such as an index outside the grid or a missing controller, returns
	/// Vector3.zero. Callers cannot tell that result apart from a slot whose middle really is the
	/// origin.
	/// </summary>
	public Vector3 getMiddlePosOfIndex( int x , int y)
	{
		Vector3 result;

		try
		{
			ReGemGridSlot testSlot = ReGemController.Instance.gemGrid.realGridSlots[x,y];
			result = testSlot.middlePosition;
		}
		catch( System.Exception )
		{
			result = Vector3.zero;
		}
		return result;
	}

	/// <summary>
	/// GetLength covers both dimensions, so this works for any grid size.
	/// </summary>
	public void disableAllGemSlot()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			var gridSlots = ReGemController.Instance.gemGrid.realGridSlots;
			for( int i = 0 ; i < gridSlots.GetLength(0) ; i ++ )
			{
				for(int j = 0 ; j < gridSlots.GetLength(1) ; j ++ )
				{
					ReGemGridSlot slot = gridSlots[i,j];
					slot.ableToSelect = false;
				}
			}
		}
	}

	public void enableAllGemSlot()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			var gridSlots = ReGemController.Instance.gemGrid.realGridSlots;
			for( int i = 0 ; i < gridSlots.GetLength(0) ; i ++ )
			{
				for(int j = 0 ; j < gridSlots.GetLength(1) ; j ++ )
				{
					ReGemGridSlot slot = gridSlots[i,j];
					slot.ableToSelect = true;
				}
			}
		}
	}

	/// <summary>
	/// Lays out a tutorial grid from a list in which each entry i holds a damage value and a type
	/// code. Entry i goes to the slot given by transfromExcelIndexToGridIndex(i), so the list must
	/// not be longer than width times height. int.Parse throws on text that is not numeric.
	/// </summary>
	public void ForceChangeGemValueByListOfStringList( List<Dorvimex.Core.Data.StringList> gemState )
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			for( int i = 0 ; i < gemState.Count ; i ++)
			{
				DorvimexTuple<int,int> slotCoord = transfromExcelIndexToGridIndex( i );

				int gemDamage = int.Parse( gemState[i].List[0] );
				int gemType = int.Parse( gemState[i].List[1] );

				BattleTutorialGemType tutorialGemType = (BattleTutorialGemType)gemType;

				ReGemGridSlot targetSlot = ReGemController.Instance.gemGrid.realGridSlots[slotCoord.item1,slotCoord.item2];

				// Only the two SelectTrue types leave a slot selectable.
				if ( tutorialGemType == BattleTutorialGemType.SelectTrue_Normal || tutorialGemType == BattleTutorialGemType.SelectTrue_Ultimate )
				{
					targetSlot.ableToSelect = true;
				}
				else
				{
					targetSlot.ableToSelect = false;
				}

				// These three types get a normal gem, and every other type, including
				// SelectFalse_Ultimate, gets an ultimate gem.
				if ( tutorialGemType == BattleTutorialGemType.SelectFalse_Normal || tutorialGemType == BattleTutorialGemType.None || tutorialGemType == BattleTutorialGemType.SelectTrue_Normal )
				{
					targetSlot.forceSetSlotGem( new Normal_ReGemFunc( null , gemDamage ) );
				}
				else
				{
					targetSlot.forceSetSlotGem( new Ultimate_ReGemFunc( null , gemDamage ) );
				}
			}
		}
	}

	public void setMinDragCount( int minDrag )
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.MIN_DRAG_COUNT = minDrag;
		}
	}

	/// <summary>
	/// Auto mode takes input away from the player, and any line in progress is cancelled either
	/// way.
	/// </summary>
	public void changeAIMode( bool isAuto )
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.isPlayerInteractble = !isAuto;
			ReGemController.Instance.cancelGemLine();
		}
	}

	public void selectOneSlotAndRelated( ReGemGridSlot slot )
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.selectOneSlotAndRelated( slot );
		}
	}

	public void destroyGemsInConnectLine()
	{
		if ( ReGemController.Instance != null && ReGemController.Instance.isInit )
		{
			ReGemController.Instance.destroyGemsInConnectLine();
		}
	}

	/// <summary>
	/// Picks up to targetCount random free spawn-or-drop slots and shuffles them. Clients that are
	/// not the master always get an empty list, so only the master chooses positions.
	/// </summary>
	public List<DorvimexTuple<Vector3,ReGemGridSlot>> supplier_funcCheckCreateGem( int targetCount )
	{
		if( PhotonNetwork.isMasterClient )
		{
			List<DorvimexTuple<Vector3,ReGemGridSlot>> avalibleSpawndrop = ReGemController.Instance.gemGrid.getAvalibleSpawnAndDropSlot();
			avalibleSpawndrop = RandomGenerator.GetRandomNElementsFromList( avalibleSpawndrop , targetCount );
			avalibleSpawndrop.Shuffle();
			return avalibleSpawndrop;
		}

		return new List<DorvimexTuple<Vector3, ReGemGridSlot>>();
	}

	/// <summary>
	/// The master does not create gems here. AllBufferedViaServer sends the RPC back to the master
	/// as well, so every client, the master included, creates the gems in
	/// pun_supplier_funcCreateGem. Buffering replays the RPC for players who join later.
	/// </summary>
	public void supplier_funcCreateGem( List<DorvimexTuple<Vector3,ReGemGridSlot>> positions , List<ReGemFuncBase> gemFuncs )
	{
		if( PhotonNetwork.isMasterClient && positions.Count > 0 )
		{
			CreateGemInput input = new CreateGemInput( positions , gemFuncs , false );
			this.gameObject.GetComponent<PhotonView>().RPC("pun_supplier_funcCreateGem", PhotonTargets.AllBufferedViaServer , OperationBase.Serialize( input ) );
		}
	}

	/// <summary>
	/// The gems are created on the local grid right away. isEnemyController set to true makes
	/// receivers resolve the slot indices against their enemy grid, and OthersBuffered keeps the
	/// sender from creating them twice.
	/// </summary>
	public void supplier_funcCreateGem_realPVP( List<DorvimexTuple<Vector3,ReGemGridSlot>> positions , List<ReGemFuncBase> gemFuncs  )
	{
		if( positions.Count > 0 )
		{
			ReGemController.Instance.supplier_funcCreateGem(positions , gemFuncs);
			CreateGemInput input = new CreateGemInput( positions , gemFuncs , true );
			this.gameObject.GetComponent<PhotonView>().RPC("pun_supplier_funcCreateGem_realPVP", PhotonTargets.OthersBuffered , OperationBase.Serialize( input ) );
		}
	}


	/// <summary>
	/// Pairs positions with gem functions by index and ignores any extra entries in the longer
	/// list. Each new gem starts in Disappear_To_Creating.
	/// </summary>
	[PunRPC]
	public void pun_supplier_funcCreateGem( string string_input )
	{
		CreateGemInput newInput = OperationBase.Deserialize<CreateGemInput>( string_input );
		List<DorvimexTuple<Vector3, ReGemGridSlot>> positions = newInput.positions;
		List<ReGemFuncBase> gemFuncs = newInput.gemFuncs;

		int count = Mathf.Min( positions.Count , gemFuncs.Count );

		for(int i = 0 ; i < count ; i ++ )
		{
			DorvimexTuple<Vector3, ReGemGridSlot> tupleItem = positions[i];
			ReGemFuncBase gemFunc = gemFuncs[i];
			ReGemContainer newGem = ReGemController.Instance.getOneGem( tupleItem , gemFunc );
			newGem.stateMachine.invokeTransition(RG_GemTransition.Disappear_To_Creating);
		}
	}

	/// <summary>
	/// Does the same as pun_supplier_funcCreateGem, but creates the gems on the enemy controller.
	/// </summary>
	[PunRPC]
	public void pun_supplier_funcCreateGem_realPVP( string string_input )
	{
		CreateGemInput newInput = OperationBase.Deserialize<CreateGemInput>( string_input );
		List<DorvimexTuple<Vector3, ReGemGridSlot>> positions = newInput.positions;
		List<ReGemFuncBase> gemFuncs = newInput.gemFuncs;

		int count = Mathf.Min( positions.Count , gemFuncs.Count );

		for(int i = 0 ; i < count ; i ++ )
		{
			DorvimexTuple<Vector3, ReGemGridSlot> tupleItem = positions[i];
			ReGemFuncBase gemFunc = gemFuncs[i];
			ReGemContainer newGem = ReGemController.Instance.enemyGemController.getOneGem( tupleItem , gemFunc );
			newGem.stateMachine.invokeTransition(RG_GemTransition.Disappear_To_Creating);
		}
	}
}


[ProtoBuf.ProtoContract]
public class CreateGemInput : OperationBase
{
	/// <summary>
	/// Holds the live slot objects and is not serialized. _positions holds the serialized form,
	/// each entry being an (x, y, z) float tuple plus the slot's realIndex_x and realIndex_y.
	/// </summary>
	private List<DorvimexTuple<Vector3,ReGemGridSlot>> t_positions;

	[ProtoMember(10)]
	private List<DorvimexTuple<DorvimexTuple<float,float,float>,DorvimexTuple<int,int> >> _positions;
	[ProtoMember(20)]
	public List<ReGemFuncBase> gemFuncs;
	[ProtoMember(30)]
	public bool isEnemyController;

	public CreateGemInput(){}

	public CreateGemInput( List<DorvimexTuple<Vector3,ReGemGridSlot>> positions , List<ReGemFuncBase> gemFuncs , bool isEnemyController = false )
	{
		this.positions = positions;
		this.gemFuncs = gemFuncs;
		this.isEnemyController = isEnemyController;
	}

	/// <summary>
	/// After deserialization t_positions is null, so the first read rebuilds it from _positions.
	/// Each index pair is resolved against the local or enemy grid, chosen by isEnemyController, so
	/// ReGemController.Instance must exist at that point. The rebuilt list is cached for later
	/// reads.
	/// </summary>
	public List<DorvimexTuple<Vector3,ReGemGridSlot>> positions
	{
		get 
		{
			if( t_positions == null )
			{
				t_positions = new List<DorvimexTuple<Vector3,ReGemGridSlot>>();

				ReGemGrid gemGrid;
				if( isEnemyController == false )
					gemGrid = ReGemController.Instance.gemGrid;
				else
					gemGrid = ReGemController.Instance.enemyGemController.gemGrid;


				foreach( DorvimexTuple<DorvimexTuple<float,float,float>,DorvimexTuple<int,int> > item in _positions )
				{
					t_positions.Add( new DorvimexTuple<Vector3, ReGemGridSlot>( new Vector3( item.item1.item1 , item.item1.item2 , item.item1.item3 ) , gemGrid.getGridSlotFromIndex( item.item2 ) ) );
				}
			}

			return t_positions;
		}

		// Keeps the given list and rebuilds the serializable copy from it, so _positions always
		// matches the last list assigned.
		set
		{
			this.t_positions = value;
			_positions = new List<DorvimexTuple<DorvimexTuple<float,float,float>,DorvimexTuple<int,int> >>();

			foreach( DorvimexTuple<Vector3,ReGemGridSlot> item in this.t_positions )
			{
				_positions.Add( new DorvimexTuple<DorvimexTuple<float,float,float>,DorvimexTuple<int,int> >( new DorvimexTuple<float, float, float>( item.item1.x , item.item1.y , item.item1.z ) , new DorvimexTuple<int, int>( item.item2.realIndex_x , item.item2.realIndex_y ) )  );
			}
		}

	}

	public override string Serialize()
	{
		return OperationBase.Serialize<CreateGemInput>( this );
	}

	/// <summary>
	/// Copies fields from a freshly parsed instance. Reading its positions resolves grid slots
	/// right away, and a null parse result leaves this object unchanged.
	/// </summary>
	public override void Deserialize (string str)
	{
		CreateGemInput newInput = OperationBase.Deserialize<CreateGemInput>( str );
		if( newInput != null )
		{
			this.positions = newInput.positions;
			this.gemFuncs = newInput.gemFuncs;
			this.isEnemyController = newInput.isEnemyController;
		}
	}
}
