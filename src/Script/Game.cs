/*
 * Acts as the game's facade: the framework's init hooks build config, saved data, input, platform
 * services and controllers, then the UI table is assembled by reflection from prefab folders.
 * Scene changes share one shape: store the StageContext in ctx, fade, then dispose the old stage,
 * load a scene and open a page. Listeners react to saved flags for sound, vibration, gold and
 * stage. Tycoon methods hand control to a separate scene by deactivating the persistent root and
 * restore it on return.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BoatNS;
using DG.Tweening;
using MegreMode;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Random = UnityEngine.Random;
using Task = System.Threading.Tasks.Task;


public class Game : FrameworkFacade<Game>
{
	public static Game IN => Instance;
	/// <summary>
	/// These three managers exist from construction, before any init hook runs.
	/// </summary>
	public PoolMgr pool { get; private set; }= new PoolMgr();
	public ResMgr res { get; private set; } = new ResMgr();
	public FxMgr fx { get; private set; }= new FxMgr();

	public AdCtrler ad;
	public DateCtrler date;
	public VVipCtrler vvip;
	public MegreCtrler megre;
	public Mission.Ctrler mission;
	public Achieve.Ctrler achieve;
	protected VibrateCtrler vc;
	protected UBDACtrler ubda;
	protected GuideCtrler guide;
	protected UPACtrler upa;
	
	public ConfigData cfg { get; private set; }
	public Data data { get; private set; }
	public InputMgr input { get; private set; }
	
	public StageContext ctx;
	TycoonProtocolCtrler tycoon;
	protected override void InitConfig(){ cfg= new ConfigData();}
	/// <summary>
	/// Data is built from cfg, so InitConfig must already have run.
	/// </summary>
	protected override void InitData(){
		date=new DateCtrler();
		data = new Data(bb,cfg);
	}
	protected override void InitRes(){
	}

	protected override void InitUI(){
		base.InitUI();	
		// Every UIButton under the 3D UI root defaults to vibrate plus click sound, both handled
		// in OnUIBtnTap.
		UIButton.Init(ui3d.root,UIBtnStyle.Vibrate|UIBtnStyle.SE0,OnUIBtnTap);
	}

	protected override void InitInput(){
		input = ddol.AddComponent<InputMgr>();
		input.Init(new InputMgr.Config{
			canvas=UIMgr.Tools.CreateCanvas_Overlay(ddol.transform, 750, 1334)
		});
	}
	protected override void InitAudio(){ }
	/// <summary>
	/// TycoonProtocolCtrler takes data and AdCtrler takes ui, so both must be initialised before
	/// this hook.
	/// </summary>
	protected override void InitCtrlers()
	{
		vc=new VibrateCtrler();
		vvip=new VVipCtrler();
		ad = new AdCtrler(ui);
		tycoon = new TycoonProtocolCtrler(data);
		megre=new MegreCtrler().Init();
		mission=new Mission.Ctrler().Init();
		achieve=new Achieve.Ctrler().Init();
		guide=new GuideCtrler();
		upa=new UPACtrler();
		ubda=new UBDACtrler();
	}

	/// <summary>
	/// If constructing CSJCtrler throws, the error is logged and the base implementation is used
	/// instead.
	/// </summary>
	protected override IADCtrler InitPlatformAD()
	{
		try
		{
			return new CSJCtrler();
		}
		catch (Exception e)
		{
			Console.Error(e);
		}
		return base.InitPlatformAD();
	}

	protected override IVibrateCtrler InitPlatformVibrate()
	{
		return base.InitPlatformVibrate();
	}

	/// <summary>
	/// Common UI types map to Prefab/UI/Common/&lt;TypeName&gt;; UIName types ending in "Page" map
	/// to Prefab/UI/Page/, for example LoadPage, and all others to Prefab/UI/Panel/.
	/// </summary>
	protected override Dictionary<string, UIMgr.CreateConfig> Init_GetUIConfig()
	{
		var dict=new Dictionary<string, UIMgr.CreateConfig>();
		var assembly = Assembly.GetAssembly(typeof(Game));
		const string commonPath = "Prefab/UI/Common/";
		GetUITypeWithEnum<UIMgr.CommonUIName>(assembly, t =>
		{
			CollectUIDict(dict,commonPath,t.Name,t);
		});
		const string pagePath = "Prefab/UI/Page/";
		const string panelPath = "Prefab/UI/Panel/";
		GetUITypeWithEnum<UIName>(assembly, t =>
		{
			CollectUIDict(dict,t.Name.EndsWith("Page")?pagePath:panelPath,t.Name,t);
		});
		return dict;
	}

	protected override Dictionary<string, AudioClip> Init_GetAudioClips(){ return res.audioClips; }

	
	protected override void StartGameWithEndOfInit()
	{
		// A positive lockFrame caps the frame rate; zero or negative leaves it unchanged.
		if (Config.Game.lockFrame > 0)
		{
			Application.targetFrameRate = Config.Game.lockFrame < 0 ? -1 : Config.Game.lockFrame;
		}
		ui.NavigateTo(UIName.LoadPage);
	}
    /// <summary>
    /// Audio setup waits for resource loading; the sound handler is run by hand once so background
    /// music matches the saved flag before going to the main scene.
    /// </summary>
    public void ResLoadCpl() {
        base.InitAudio();
        AudioSourceSwitch.isSound=data.isSound;
        On_isSound_VC(data.isSound.Value,data.isSound.Value);
        GotoMain();
    }

    /// <summary>
    /// style is a bit mask: 3 both vibrates and plays the click sound, 1 only vibrates.
    /// </summary>
    void OnUIBtnTap(UIButton button, int style)
    {
	    if ((style & UIBtnStyle.Vibrate)>0)
	    {
		    PlatformTools.VibrateShortHeavy();
	    }
	    if ((style & UIBtnStyle.SE0)>0)
	    {
		    audio.PlaySe(SE.PlayBtn);
	    }
    }
    protected override void Listen(bool isOn)
    {
	    data.isSound.Listen(isOn,On_isSound_VC);
	    data.isVibrate.ListenAndInit(isOn,On_isVibrate_VC);
	    data.gold.Listen(isOn,On_gold_VC);
	    data.isStage.Listen(isOn,On_isStage_VC);
    }
    protected void On_isStage_VC(bool nv,bool ov)
    {
	    // Swaps background music only while sound is on.
	    if (isSound)
	    {
		    audio.PlayBgm(nv?BGM.StageBGM:BGM.homeBGM);
	    }
    }
    protected override void On_isSound_VC(object nv, object ov)
    {
	    base.On_isSound_VC(nv, ov);
	    if (isSound)
	    {
		    audio.PlayBgm(data.isStage.Value?BGM.StageBGM:BGM.homeBGM);
	    }
    }
    protected void On_gold_VC(object nv, object ov)
    {
	    audio.PlaySe(SE.GetCoinUI);
    }
    #region  NavigateTo
    #region Stage
    /// <summary>
    /// ctx is stored first because GotoStage_Pre reads it; the Pre step runs before the fade and
    /// the Post step after it.
    /// </summary>
    public void GotoStage(StageContext ctx)
    {
	    this.ctx = ctx;
	    GotoStage_Pre();
	    Fade(GotoStage_Post);
    }
    private void GotoStage_Pre()
    {
	    data.usingBoatName.Value = ctx.boatSkin.name;
	    // A trial run leaves the saved human skin unchanged.
	    if (! ctx.isTrial)
	    {
		    data.usingHumanName.Value = ctx.humanSkin.name;
	    }
	    StageIniter.Handle();
    }
    private void GotoStage_Post()
    {
	    // Moving from one stage to another disposes the old stage and passes through EmptyPage
	    // before PlayPage.
	    if (data.isStage.Value)
	    {
		    DisposeStage();
		    ui.NavigateTo(UIName.EmptyPage);
	    }
	    data.isStage.Value = true;
	    LoadScene(ctx.scene.name);
	    ui.NavigateTo(UIName.PlayPage);
		// Stage initialisation is deferred to a timer callback rather than run directly after
		// LoadScene.
		Timer.SetTimeOut(InitStage);
    }
    #endregion

    #region Main

    public void GotoMain()
    {
	    ctx = null;
	    Fade(GotoMain_Post);
    }
    private void GotoMain_Post()
    {
        DisposeStage();
	    LoadScene("index");
	    data.isStage.Value = false;
	    ui.NavigateTo(UIName.MegrePage);
    }
    #endregion

    #region World

    public void GotoWorld(StageContext ctx)
    {
	    this.ctx = ctx;
	    Fade(GotoWorld_Post);
    }
    private void GotoWorld_Post()
    {
	    DisposeStage();
	    LoadScene("WorldIndex");
	    ui.NavigateTo(UIName.WorldIndexPage, ctx);
    }
    #endregion

    #region test

    /// <summary>
    /// Copies scene and skins into a new context because ctx is cleared before the fade.
    /// </summary>
    public void GotoMain_StageToStage_Test()
    {
	    var newCtx = new StageContext
	    {
		    scene = ctx.scene,boatSkin = ctx.boatSkin,humanSkin = ctx.humanSkin
	    };
	    ctx = null;
	    Fade(()=> {
		    DisposeStage();
		    ctx = newCtx;
		    GotoStage_Pre();
		    GotoStage_Post();
	    });
    }
    public void Goto_Stage_WorldProcess()
    {
        Fade(() => {
            DisposeStage();
            LoadScene("index");
            ui.NavigateTo(UIName.EmptyPage);
            ui.ShowPanel(UIName.WorldProcessPanel);
            ctx = null;
        });
    }
    #endregion
    /// <summary>
    /// Exceptions are logged so the scene transition carries on; with no Stage instance nothing is
    /// called.
    /// </summary>
    void InitStage()
    {
	    try
	    {
		    Stage.Instance?.Init();
	    }
	    catch (Exception e)
	    {
		    Console.Error(e);
	    }
    }
    void DisposeStage()
    {
        try
	    {
		    Stage.Instance?.Dispose();
	    }
	    catch (Exception e)
	    {
		    Console.Error(e);
	    }
    }
    #endregion

    /// <summary>
    /// Builds a context from the currently selected skins; the as casts give null if the config
    /// entry is not of the expected subtype.
    /// </summary>
    public StageContext GetCurStageContext()
    {
        return new StageContext
        {
            boatSkin = Model.boat.GetUsingSkinJo() as BoatSkinJO,
            humanSkin = Model.human.GetUsingSkinJo() as HumanSkinJO
        };
    }
	/// <summary>
	/// The reward is coef times the current total profit from the merge mode model.
	/// </summary>
	public void AddMegreCoin(int coef) {
		CurrencyNs.Currency coin= coef * MegreMode.Mgr.Instance.model.totleProfit.Value;
		data.currency.gold.Value += coin;
		ui.ShowToase($"获得{coin}金币");
	}

	#region Currency
	public void AddCoin(CurrencyNs.Currency coin) {
		data.currency.gold.Value += coin;
		ui.ShowToase($"获得{coin}金币");
	}
	public void AddDiam(CurrencyNs.Currency diam)
	{
		data.currency.diam.Value += diam;
		audio.PlaySe(SE.GetReward);
		ui.ShowToase($"获得{diam}钻石");
	}
	#endregion Currency
	#region Tycoon
	public int tycoonLv=>tycoon.GetLv();

	public bool isLeavingToTycoon => data.isLeavingToTycoon.Value;
	public bool hasTycoon => tycoon.hasTycoon;

	/// <summary>
	/// Fades in over 0.25 seconds, then leaves for the tycoon scene.
	/// </summary>
	public void LeaveTo_Tycoon_FromHome()
	{
		float fadeTime = 0.25f;
		ui.FadeIn(LeaveTo_Tycoon,fadeTime);
	}

	/// <summary>
	/// The helicopter count is handed over before the fade, then the stage is torn down and
	/// HomePage restored before leaving.
	/// </summary>
	public void LeaveTo_Tycoon_FromEnd(int humanCount)
	{
		tycoon.SetHelicopterHumanCount(humanCount);
		ui.FadeIn(()=>{
			DisposeStage();
			LoadScene("index");
			ui.HideAllPanel();
			ui.NavigateTo(UIName.HomePage);
			LeaveTo_Tycoon();
		});
	}

	/// <summary>
	/// Order: emit the leave event, notify tycoon, load PoolTycoon, and deactivate the persistent
	/// root only on a later timer tick.
	/// </summary>
	void LeaveTo_Tycoon()
	{
		ec.Emit(GameEvent.OnProjectLeave);
		tycoon.OnLeave();
		LoadScene("PoolTycoon");
		Timer.SetTimeOut(LeaveTo_Tycoon_Step2,0);
	}
	void LeaveTo_Tycoon_Step2()
	{
		ddol.SetActive(false);
	}

	/// <summary>
	/// Mirrors LeaveTo_Tycoon in reverse: event, notify tycoon, reactivate the persistent root,
	/// then fade out.
	/// </summary>
	public void BackFrom_Tycoon()
	{
		ec.Emit(GameEvent.OnProjectReturn);
		tycoon.OnReturn();
		ddol.SetActive(true);
		ui.FadeOut(null);
	}
	#endregion Tycoon

	/// <summary>
	/// Flags are distinct powers of two so they combine with | and test with &amp;.
	/// </summary>
	public class UIBtnStyle
	{
		public const int Vibrate = 1;
		public const int SE0 = 2;
	}
}
