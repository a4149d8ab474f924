/*
 * Serves as a shared lookup for sprites and textures assigned in the Unity inspector, reached
 * through the static Ins set in Awake. Most lookups scan one list by asset name and return the
 * last entry whose name matches, or null when none does. Position icons and card backgrounds are
 * chosen by enum value, with a fallback sprite for any value not tested. Kit textures are loaded
 * from Resources on each call, and shoes are picked at random.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class ResourceCtrl : MonoBehaviour
{

    public Sprite MyClubObj_select;
    public Sprite MyClubObj_normal;

    /// <summary>
    /// Assigned in Awake, so scripts that read it before this component wakes get null; a second
    /// instance would overwrite it.
    /// </summary>
    public static ResourceCtrl Ins;
    void Awake()
    {
        Ins = this;
    }
    public Sprite[] StatusIco;
    
    public List<Sprite> logo;

    public Sprite S_Poast, WH_Poast, OH_Poast, MB_Poast, L_Poast, Silver_BG, Bronz_BG, Gold_BG, Elite_BG;
    public Sprite[] fc_Kit, Color_Kit, RandPack;
    public List<Sprite> ShopImage = new List<Sprite>();

    public List<Texture2D> Skin = new List<Texture2D>();
    public List<Texture2D> Shose = new List<Texture2D>();
    public List<Texture2D> Hires = new List<Texture2D>();
    public List<Sprite> BallIcon = new List<Sprite>();
    public List<Texture2D> BallTexture = new List<Texture2D>();
    public List<Sprite> BallEffect = new List<Sprite>();
    public List<Sprite> ArenaIcon = new List<Sprite>();
    public Sprite[] Packs;

    /// <summary>
    /// PlayerPost S, WS, OS and MB map to their own sprites; every other value, including L,
    /// returns L_Poast.
    /// </summary>
    public Sprite GetPostico(PlayerPost P)
    {
        if (P == PlayerPost.S)
            return S_Poast;
        else if (P == PlayerPost.WS)
            return WH_Poast;
        else if (P == PlayerPost.OS)
            return OH_Poast;
        else if (P == PlayerPost.MB)
            return MB_Poast;

        return L_Poast;
    }
    /// <summary>
    /// Any CardType other than Bronze, Silver or Gold returns Elite_BG.
    /// </summary>
    public Sprite GetCardBG(CardType P)
    {
        if (P == CardType.Bronze)
            return Bronz_BG;
        else if (P == CardType.Silver)
            return Silver_BG;
        else if (P == CardType.Gold)
            return Gold_BG;
        else
            return Elite_BG;
    }

    public Sprite GetShopImage(string N)
    {
        Sprite S = null;
        // The loop does not stop at a match, so when two sprites share a name the later one is
        // returned.
        for (int NN = 0; NN < ShopImage.Count; NN++)
        {
            if (ShopImage[NN].name == N)
                S = ShopImage[NN];
        }
        return S;
    }
    private IEnumerator StartFullResurse()
    {
        yield return new WaitForSeconds(1f);
    }
    public void FullResurse()
    {
        StartCoroutine(StartFullResurse());
    }
    /// <summary>
    /// Callers such as the results row pass a team's logoid converted to a string, so logo sprites
    /// are found by that name.
    /// </summary>
    public Sprite GetLogo(string name)
    {
        Sprite Output = null;
        for (int SN = 0; SN < logo.Count; SN++)
        {
            if (logo[SN].name == name)
                Output = logo[SN];
        }
        return Output;
    }

    /// <summary>
    /// Returns the list itself, not a copy, so changes made by a caller also change later GetLogo
    /// results.
    /// </summary>
    public List<Sprite> GetLogoList()
    {
        return logo;
    }

    public Sprite GetFCKit(string name)
    {
        Sprite Output = null;
        for (int SN = 0; SN < fc_Kit.Length; SN++)
        {
            if (fc_Kit[SN].name == name)
                Output = fc_Kit[SN];
        }
        return Output;
    }
    public Sprite GetColor(string name)
    {
        Sprite Output = null;
        for (int SN = 0; SN < Color_Kit.Length; SN++)
        {
            if (Color_Kit[SN].name == name)
                Output = Color_Kit[SN];
        }
        return Output;
    }

    /// <summary>
    /// The fc_Kit array is searched first and Color_Kit only when that finds nothing, so a name
    /// present in both resolves to the fc_Kit sprite.
    /// </summary>
    public Sprite GetFromAllKit(string name)
    {
        Sprite Out = null;
        Out = GetFCKit(name);
        if(Out == null)        
            Out = GetColor(name);

        return Out;
    }

    public Texture2D GetSkin(string n)
    {
        Texture2D T = null;
        for (int NN = 0; NN < Skin.Count; NN++)
        {
            if (Skin[NN].name == n)
                T = Skin[NN];
        }
        return T;
    }
            
    public Texture2D GetHire(string n)
    {
        Texture2D T = null;
        for (int NN = 0; NN < Hires.Count; NN++)
        {
            if (Hires[NN].name == n)
                T = Hires[NN];
        }
        return T;
    }
    /// <summary>
    /// Loads from the Resources path Kit/ plus the name on every call; a missing asset or one that
    /// is not a Texture2D gives null.
    /// </summary>
    public Texture2D GetKit(string kitname)
    {
        return Resources.Load("Kit/"+kitname, (typeof(Texture2D))) as Texture2D;
    }

    public Texture2D GetShose()
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1;
        // an empty list returns null.
        if (Shose.Count > 0)
            return Shose[Random.Range(0, Shose.Count)];
        return null;
    }

    /// <summary>
    /// Builds a new list, so callers may add or remove entries without touching the fc_Kit array.
    /// </summary>
    public List<Sprite> Get_fc_Kit_list()
    {
        List<Sprite> M = new List<Sprite>();
        for (int NN = 0; NN < fc_Kit.Length; NN++)
            M.Add(fc_Kit[NN]);
        return M;
    }
   
    public Sprite GetBallIcon(string ballname)
    {
        Sprite Output = null;
        for (int SN = 0; SN < BallIcon.Count; SN++)
        {
            if (BallIcon[SN].name == ballname)
                Output = BallIcon[SN];
        }
        return Output;
    }
    public Texture2D GetBallTexture(string ballname)
    {
        Texture2D Output = null;
        for (int SN = 0; SN < BallTexture.Count; SN++)
        {
            if (BallTexture[SN].name == ballname)
                Output = BallTexture[SN];
        }
        return Output;
    }
    public Sprite GetBallEffectIcon(string ballname)
    {
        Sprite Output = null;
        for (int SN = 0; SN < BallEffect.Count; SN++)
        {
            if (BallEffect[SN].name == ballname)
                Output = BallEffect[SN];
        }
        return Output;
    }
    public Sprite GetArenaIcon(string arenaname)
    {
        Sprite Output = null;
        for (int SN = 0; SN < ArenaIcon.Count; SN++)
        {
            if (ArenaIcon[SN].name == arenaname)
                Output = ArenaIcon[SN];
        }
        return Output;
    }

}
