/*
 * Celebrates a character's rank-up. Show borrows the character's skin model and moves it under
 * this view's pivot and layer. It then plays the level-up animations and confetti and fills the
 * labels and share button for the next rank. ClaimClicked gives the model back its earlier parent,
 * layer and animation, closes this overlay and opens a spin-the-wheel view. Initialize must run
 * before Show, and Show before ClaimClicked, since they rely on the stored game and the borrowed
 * skin.
 */
using UnityEngine;


public class CharacterRankUpView : View, IGameView
{
    public UILabel bonusLabel;
    public UILabel levelLabel;
    public UILabel titleLabel;
    public UILabel characterNameLabel;
    public ParticleSystem confetti;
    public Transform characterPivot;
    public Instantiator2 shareButton;
    public Instantiator2 background;


    private int skinLayer;
    private GamePlayerSkin skin;
    private AnimationDatabase.AnimationEntry idle;
    private Transform oldTransform;
    private AnimationDatabase.AnimationEntry yeah;
    private Game game;
    private bool finished = false;
    private AnimationDatabase.AnimationEntry originalAnimation;


    // GETTERS | SETTERS
    public bool Finished
    {
        get { return finished; }
    }


    // METHODS
    public void ClaimClicked()
    {
        // Restores the parent, layer and animation saved by Show, resets the local transform to
        // identity, then drops the reference so this view no longer holds the model.
        skin.transform.parent = oldTransform;
        skin.transform.localScale = Vector3.one;
        skin.transform.localRotation = Quaternion.identity;
        skin.transform.localPosition = Vector3.zero;
        NGUITools.SetLayer( skin.gameObject, skinLayer );
        skin.animationPlayer.Play( originalAnimation, false, 0f, false );
        skin = null;

        finished = true;
        confetti.Stop();
        game.GameMenu.OverlayViews.PopView();

        // A wheel configured under the Rankup category is used when present; otherwise a built-in
        // wheel with three blank slots offers 1 bucks, 1000 to 2000 coins, or 1 to 2 tokens.
        SpinWheelDefinition wheel = game.Director.ConfigurationManager.Config.SpinWheels.GetWheelFromCategory( "Rankup" );

        if( wheel == null )
        {
            wheel = new SpinWheelDefinition();
            wheel.BlankSlots = new System.Collections.Generic.List<SpinWheelSlotDefinition>();

            SpinWheelSlotDefinition slotDefinition = new SpinWheelSlotDefinition();
            slotDefinition.Prize  = DailyEventPrize.Bucks;
            slotDefinition.AmountMin = 1;
            slotDefinition.AmountMax = 1;
            wheel.BlankSlots.Add( slotDefinition );
            
            slotDefinition = new SpinWheelSlotDefinition();
            slotDefinition.Prize  = DailyEventPrize.Coins;
            slotDefinition.AmountMin = 1000;
            slotDefinition.AmountMax = 2000;
            wheel.BlankSlots.Add( slotDefinition );

            slotDefinition = new SpinWheelSlotDefinition();
            slotDefinition.Prize  = DailyEventPrize.Token;
            slotDefinition.PrizeData = "MiaToken";
            slotDefinition.AmountMin = 1;
            slotDefinition.AmountMax = 2;
            wheel.BlankSlots.Add( slotDefinition );
        }
        
        game.GameMenu.OverlayViews.PushView<SpinTheWheelView>().Show( game.Director.UserSettings.Characters.Current, wheel, ( SpinTheWheelView view ) => { } );
    }


    public void Initialize( GameMenu gameMenu )
    {
        this.game = gameMenu.Game;
        shareButton.DisableAutomaticInstanceCreation = true;
        shareButton.GetInstanceAs<ShareButton>().Initialize( game );
    }


    public void Show( Character character )
    {
        finished = false;
        titleLabel.text = string.Format( Language.Get( "RANKED_UP_TITLE" ), string.Empty );
        characterNameLabel.text = character.Definition.Name;

        // The rank comes from the current character, not the one passed in, and the labels show
        // the next rank, one above it.
        int oldRank = game.Director.UserSettings.Characters.Current.GetRank( game.Director.rankDatabase );
        int rank = oldRank + 1;
        // The bonus percent is ten times the rank, so rank 5 shows 50.
        bonusLabel.text = string.Format( Language.Get( "SCORE_BONUS_PCT" ), Mathf.FloorToInt( rank * 0.1f * 100f ) );
        levelLabel.text = rank.ToString();

        game.Director.Sounds.levelUp.Play();

        // Stopping and rewinding before Play makes the confetti start from its beginning on every
        // Show.
        confetti.Stop();
        confetti.time = 0f;
        confetti.Simulate( 0.001f );
        confetti.Play();

        skin = character.Definition.SkinModel;
        // The layer, parent and current animation are saved here so that ClaimClicked can put the
        // model back.
        skinLayer = skin.gameObject.layer;
        oldTransform = skin.transform.parent;
        skin = character.Definition.SkinModel;
        skin.transform.parent = characterPivot;
        skin.transform.localScale = Vector3.one;
        skin.transform.localPosition = Vector3.zero;
        skin.transform.localRotation = Quaternion.identity;
        NGUITools.SetLayer( skin.gameObject, this.gameObject.layer );
        skin.gameObject.SetActive( true );
        originalAnimation = skin.animationPlayer.CurrentAnimation;
        idle = skin.animationPlayer.GetAnimation( "LevelUpIdle" );
        yeah = skin.animationPlayer.GetAnimation( "LevelUpClaim" );
        skin.animationPlayer.Play( yeah, false, 0f, true );
        skin.animationPlayer.Play( idle, true, 0f, false );

        bool showTournament = true;
        int score = 2500;

        // Every fifth rank hides the tournament option and shares a score of rank / 5, capped at
        // 5: rank 10 gives 2 and rank 30 gives 5. All other ranks share 2500.
        if ( rank % 5 == 0 )
        {
            showTournament = false;
            score = Mathf.Min( 5, rank / 5 );
        }

        shareButton.GetInstanceAs<ShareButton>().Refresh( score, showTournament, ( SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback ) => { return SocialSharingHelper.PostRankUpSkaterStory( game, rank, character, service, didShareCallback ); }, false );

        ControllerInputManager.Instance.RefreshGroups();
        background.GetInstanceAs<CelebrationBackground>().UpdateUI( CelebrationBackground.TabToContinueState.Hidden );
    }
}
