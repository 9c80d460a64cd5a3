// Part of the start (stands in for the Unity player): the prefabs the game loads by name
// (Resources.Load, PhotonNetwork.Instantiate), as their prefab files hold them. Prefabs the game
// instantiates and then switches on itself are saved inactive.
using UnityEngine;
using Photon.Pun;

/// <summary>
/// Every prefab is built inactive or active as its file holds it and then registered with
/// EngineHost under its load path. Inside each builder, the references the scripts need are set
/// before Fill.Apply runs. Because Fill fills only null references, whatever was set first
/// survives.
/// </summary>
public static class Prefabs
{
    // Player fields the scripts fill themselves when they are null: aim and joystick from
    // GameEngine, the HP bar, the item effects loaded on first use, the bullets loaded in Start.
    static readonly string[] playerSkip =
    {
        "Aim_Arrow", "joystick", "HP_Bar", "Q_Bullet", "W_Bullet", "E_Bullet", "R_Bullet", "Passive_Bullet",
        "Deadman_Hit_Effect", "Ruden_Hit_Effect", "Stattik_Hit_Effect", "Stormrazor_Hit_Effect",
        "Draktharr_Hit_Effect", "Frozen_Hit_Effect", "Gunblade_Hit_Effect"
    };

    public static void Register()
    {
        // The lightning is built first because the Kennen champion keeps it in LightiningEffect.
        // It goes through NewPrefab but never RegisterPrefab, so it has no load path of its own.
        GameObject lightning = KennenLightning();
        Champion<Ezreal>("Ezreal_1", Player.CharacterType.Ezreal, null);
        Champion<Leblanc>("Leblanc_1", Player.CharacterType.Leblanc, null);
        Champion<Lucian>("Lucian_1", Player.CharacterType.Lucian, null);
        Champion<Kennen>("Kennen_1", Player.CharacterType.Kennen, lightning);
        RockCrab();

        // The second argument is the collider radius: 0.5 for most bullets, 1.5 for Ezreal's R.
        Bullet<Ezreal_Q>("Ezreal_Q", 0.5f);
        Bullet<Ezreal_W>("Ezreal_W", 0.5f);
        Bullet<Ezreal_E>("Ezreal_E", 0.5f);
        Bullet<Ezreal_R>("Ezreal_R", 1.5f);
        Bullet<Lucian_Passive>("Lucian_Passive", 0.5f);
        // Lucian's Q is a beam from the aim arrow across the field (the champions stand 13 apart):
        // one circle along it.
        Bullet<Lucian_Q>("Lucian_Q", 7f).GetComponent<CircleCollider2D>().offset = new Vector2(0, 7f);
        Bullet<Lucian_R>("Lucian_R", 0.5f);
        Bullet<Kennen_Q>("Kennen_Q", 0.5f);
        Bullet<Leblanc_Q>("Leblanc_Q", 0.5f);
        Host.Add<AudioSource>(Bullet<Leblanc_W>("Leblanc_W", 0.5f));
        // Lucian_W is built with fill off so that its Explosion child can be attached first.
        // Filling earlier would have put a blank inactive placeholder in Explosion, and the
        // assignment below would then replace it.
        GameObject lucianW = Bullet<Lucian_W>("Lucian_W", 0.5f, false);
        GameObject explosion = Host.Obj("Explosion", lucianW.transform, false);
        Host.Add<Lucian_W_Explosion>(explosion);
        // The explosion child starts inactive, with a radius of 3 compared with the bullet's 0.5.
        Host.Add<CircleCollider2D>(explosion).radius = 3f;
        lucianW.GetComponent<Lucian_W>().Explosion = explosion;
        Fill.Apply(lucianW);

        // Each name is registered under Prefabs/Effects/ by Effect, so "Ezreal_Q_Hit" loads as
        // "Prefabs/Effects/Ezreal_Q_Hit".
        string[] hits =
        {
            "Ezreal_Q_Hit", "Ezreal_W_Hit", "Ezreal_R_Hit", "Leblanc_Q_Hit", "Leblanc_Q_Hit_R", "Leblanc_W_Hit",
            "Leblanc_W_Hit_R", "Kennen_Skill_Hit", "Kennen_R_Hit", "Lucian_Q_Hit", "Lucian_Passive_Hit", "Lucian_R_Hit",
            "Stormrazor_Hit_Effect", "Dragtharr_Hit_Effect", "Stattik_Hit_Effect", "Deadman_Hit_Effect",
            "Gunblade_Hit_Effect", "Ruden_Effect"
        };
        foreach (string h in hits)
            Effect(h);
        // The frozen field is built inactive with a radius-3 collider. Fill.Apply is not run on
        // it.
        GameObject frozen = New("Prefabs/Effects/FrozenGauntlet_Field", false);
        Host.Add<FrozenField>(frozen);
        Host.Add<CircleCollider2D>(frozen).radius = 3f;

        HPBar();
        CharacterList();
        ItemSlot();
        Notice();
        DamageLabel();
    }

    /// <summary>A registered prefab (the Resources path is its name).</summary>
    static GameObject New(string path, bool active)
    {
        // Only the last path segment becomes the object's name, while the full path is the
        // registration key. "Prefabs/UI_Prefabs/HP_Bar" gives an object named "HP_Bar". A path
        // without '/' gives LastIndexOf -1, so the whole string is kept.
        GameObject go = EngineHost.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
        if (!active)
            go.SetActive(false);
        EngineHost.RegisterPrefab(path, go);
        return go;
    }

    // 챔피언: its script, network view, body collider and animator; the sprites under Character,
    // the effects under Effects.
    static void Champion<T>(string name, Player.CharacterType type, GameObject lightning) where T : Player, new()
    {
        // The champion is built inactive. Its type, body collider of radius 1, animator and body
        // objects are all set before Fill.Apply, and the playerSkip fields stay null.
        GameObject go = New(name, false);
        T p = Host.Add<T>(go);
        p.C_Type = type;
        Host.Add<PhotonView>(go);
        Host.Add<CircleCollider2D>(go).radius = 1f;
        p.anim = Host.Add<Animator>(go);
        Body(p);

        Kennen k = p as Kennen;
        if (k != null)
        {
            // Only Kennen gets the shared lightning and an inactive ultimate child. Both are set
            // before Fill runs, so they are not replaced.
            k.LightiningEffect = lightning;
            GameObject ult = Host.Obj("Kennen_Ultimate", go.transform, false);
            Host.Add<Kennen_R>(ult);
            // The storm reaches the other lane (the champions stand 13 apart).
            Host.Add<CircleCollider2D>(ult).radius = 13f;
            k.Kennen_Ultimate = ult;
        }
        Fill.Apply(go, playerSkip);
    }

    // Sprites under Character, effects under Effects (the tinted ones carry a SpriteRenderer).
    static void Body(Player p)
    {
        // The three arrays created at the end hold only nulls. Fill.Apply, which runs after Body
        // in both callers, gives each null slot an inactive placeholder named like
        // "Kennen_PassiveEffect[0]".
        p.character_images = Host.Child<SpriteRenderer>(p.transform, "Character").transform;
        p.effect_images = Host.Obj("Effects", p.transform);
        p.SheenEffect = Sprites(p.effect_images.transform, "SheenEffect", 2);
        // A single sprite is named without an index, so this object is "Lelanc_Q_Effect".
        // SheenEffect's two are "SheenEffect[0]" and "SheenEffect[1]".
        p.Lelanc_Q_Effect = Sprites(p.effect_images.transform, "Lelanc_Q_Effect", 1)[0];
        p.Kennen_PassiveEffect = new GameObject[3];
        p.Stattik_ReadyEffect = new GameObject[2];
        p.Draktharr_ReadyEffect = new GameObject[2];
    }

    static GameObject[] Sprites(Transform parent, string name, int n)
    {
        GameObject[] a = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            // Indexed names follow the same "name[i]" pattern Fill uses for its array
            // placeholders.
            a[i] = Host.Obj(n == 1 ? name : name + "[" + i + "]", parent, false);
            Host.Add<SpriteRenderer>(a[i]);
        }
        return a;
    }

    static GameObject KennenLightning()
    {
        GameObject go = EngineHost.NewPrefab("Kennen_W");
        go.SetActive(false);
        Host.Add<Kennen_W>(go);
        Host.Add<LineRenderer>(go);
        return go;
    }

    // 크리쳐: a Player marked as creature on layer 11, moved by Creatures.
    static void RockCrab()
    {
        // The crab is a plain Player on layer 11. Its Creatures script points back at that Player
        // with index 0, and its collider is larger than a champion's, at 1.5 against 1.
        GameObject go = New("RockCrab", false);
        go.layer = 11;
        Player p = Host.Add<Player>(go);
        p.isCreature = true;
        Creatures c = Host.Add<Creatures>(go);
        c.creature = p;
        c.creatureIndex = 0;
        Host.Add<PhotonView>(go);
        Host.Add<CircleCollider2D>(go).radius = 1.5f;
        p.anim = Host.Add<Animator>(go);
        Body(p);
        Fill.Apply(go, playerSkip);
    }

    /// <summary>
    /// With fill off, the caller attaches children and references first and then calls Fill.Apply
    /// itself, as Lucian_W does.
    /// </summary>
    static GameObject Bullet<T>(string name, float radius, bool fill = true) where T : Bullet, new()
    {
        GameObject go = New(name, false);
        Host.Add<T>(go);
        Host.Add<CircleCollider2D>(go).radius = radius;
        if (fill)
            Fill.Apply(go);
        return go;
    }

    // 이펙트: plays once and switches itself off (EffectController).
    static void Effect(string name)
    {
        GameObject go = New("Prefabs/Effects/" + name, false);
        EffectController e = Host.Add<EffectController>(go);
        // The animator is stored in the controller before Fill.Apply, so it is not replaced by a
        // placeholder.
        e.anim = Host.Add<Animator>(go);
        Fill.Apply(go);
    }

    static void HPBar()
    {
        // HP_Bar is registered active. Its gauges and labels sit under hp_bar_images, and only the
        // CC timer starts hidden.
        GameObject go = New("Prefabs/UI_Prefabs/HP_Bar", true);
        HP_Status hp = Host.Add<HP_Status>(go);
        hp.hp_bar_images = Host.Obj("hp_bar_images", go.transform);
        Transform bar = hp.hp_bar_images.transform;
        hp.HP_Guage_Late = Host.Child<UISprite>(bar, "HP_Guage_Late");
        hp.HP_Gauge = Host.Child<UISprite>(bar, "HP_Gauge");
        hp.Shield_Gauge = Host.Child<UISprite>(bar, "Shield_Gauge");
        hp.AP_Shield_Gauge = Host.Child<UISprite>(bar, "AP_Shield_Gauge");
        hp.txt_level = Host.Label(bar, "txt_level");
        hp.txt_hp = Host.Label(bar, "txt_hp");
        hp.CC_TimerGuage = Host.Child<UISprite>(bar, "CC_TimerGuage", false);
        Fill.Apply(go);
    }

    static void CharacterList()
    {
        GameObject go = New("Prefabs/UI_Prefabs/CharacterList", false);
        SelectScroll_Object s = Host.Add<SelectScroll_Object>(go);
        Host.Add<CircleCollider2D>(go).radius = 50f;
        // The scale tween is switched off when built, so it does not play until a script enables
        // it.
        s.tween = Host.Add<TweenScale>(go);
        s.tween.enabled = false;
        s.img_Portrait = Host.Child<UISprite>(go.transform, "img_Portrait");
        s.img_tier = Host.Child<UISprite>(go.transform, "img_tier");
        s.txt_name = Host.Label(go.transform, "txt_name");
        s.txt_level = Host.Label(go.transform, "txt_level");
        s.btn_Info = Host.Button(go.transform, "btn_Info");
        // The info button carries no argument, so its click calls ViewChampInfo() with no
        // parameters.
        Host.Wire(s.btn_Info, s, "ViewChampInfo", null);
        Fill.Apply(go);
    }

    static void ItemSlot()
    {
        GameObject go = New("Prefabs/UI_Prefabs/Equip_ItemList_Slot", true);
        Host.Add<UISprite>(go);
        Host.Add<UIButton>(go);
        Equip_ItemList_Slot s = Host.Add<Equip_ItemList_Slot>(go);
        s.img_level = Host.Child<UISprite>(go.transform, "img_level").gameObject;
        s.txt_Level = Host.Label(s.img_level.transform, "txt_Level");
        // The slot's level label hangs under img_level, so hiding img_level hides the label too.
        Fill.Apply(go);
    }

    static void Notice()
    {
        GameObject go = New("Prefabs/UI_Prefabs/NoticeAlarm", false);
        Host.Add<UISprite>(go);
        NoticeAlarm n = Host.Add<NoticeAlarm>(go);
        TweenAlpha a = Host.Add<TweenAlpha>(go);
        // The notice waits 1 s, then fades from 1 to 0 over 0.5 s, and it scales over 0.2 s.
        // Fill.Apply is not run on this prefab.
        a.from = 1f;
        a.to = 0f;
        a.delay = 1f;
        a.duration = 0.5f;
        TweenScale s = Host.Add<TweenScale>(go);
        s.duration = 0.2f;
        n.txt_notice = Host.Label(go.transform, "txt_notice");
    }

    static void DamageLabel()
    {
        GameObject go = New("Prefabs/UI_Prefabs/DamageLabel", false);
        DamageLabel d = Host.Add<DamageLabel>(go);
        d.anim = Host.Add<Animator>(go);
        d.text = Host.Label(go.transform, "text");
        // The animator and text label are set before filling, so only the DamageLabel's other null
        // references get placeholders.
        Fill.Apply(go);
    }
}
