/*
 * Builds scene and prefab objects in code. Obj creates a named object at a local position under an
 * optional parent. The other helpers add one component on top of that and fill its fields, button
 * callbacks, tweens, colliders, particles or animation clips. Popup and UIRoot also link the new
 * component into the surrounding scene objects. Builders in Scenes and Prefabs use these calls
 * instead of wiring each object by hand.
 */
using UnityEngine;

public static class Make
{
    public static GameObject Obj(GameObject parent, string name, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Parenting happens before localPosition is set, so x and y are relative to the
            // parent, or world coordinates when there is none.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        // The active state is applied last. An object made with active false still receives any
        // components callers add afterwards, as the hidden popups do.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject parent, string name, float x = 0f, float y = 0f, bool active = true) where T : Component
    {
        return Obj(parent, name, x, y, active).AddComponent<T>();
    }

    public static UILabel Label(GameObject parent, string name, float x, float y, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name, x, y);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(GameObject parent, string name, float x, float y, string spriteName, bool active = true)
    {
        UISprite sprite = Add<UISprite>(parent, name, x, y, active);
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static UIButton Button(GameObject parent, string name, float x, float y, MonoBehaviour target, string method)
    {
        UIButton button = Add<UIButton>(parent, name, x, y);
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    public static UIButton[] Buttons(GameObject parent, MonoBehaviour target, float x, float y, float dx, float dy, params string[] nameAndMethod)
    {
        UIButton[] buttons = new UIButton[nameAndMethod.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each entry is "ObjectName:MethodName", and pair[1] is read, so the colon is
            // required. Button i sits at (x + dx*i, y + dy*i): entries "A:F","B:G" with x -150 and
            // dx 300 put A at -150 and B at 150.
            string[] pair = nameAndMethod[i].Split(':');
            buttons[i] = Button(parent, pair[0], x + dx * i, y + dy * i, target, pair[1]);
        }
        return buttons;
    }

    public static SpriteRenderer Renderer(GameObject parent, string name, string spriteName, float x = 0f, float y = 0f)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(parent, name, x, y);
        renderer.sprite = Art(spriteName);
        return renderer;
    }

    public static Sprite Art(string name)
    {
        // A bare sprite carrying only its name, which is what Screen prints for a SpriteRenderer.
        return new Sprite { name = name };
    }

    public static T Tween<T>(GameObject go, Vector3 from, Vector3 to, float duration = 0.3f) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        // Only TweenPosition and TweenScale get from and to; other tweener types keep their own
        // values for these.
        if (tween is TweenPosition position)
        {
            position.from = from;
            position.to = to;
        }
        else if (tween is TweenScale scale)
        {
            scale.from = from;
            scale.to = to;
        }
        tween.duration = duration;
        // Left disabled so the tween does not run until game code starts it.
        tween.enabled = false;
        return tween;
    }

    public static T Popup<T>(GameObject parent, string name) where T : UI_Base
    {
        GameObject go = Obj(parent, name, 0f, 0f, false);
        // Popups are tagged Popup and created inactive, with a position tween from y -1280 up to
        // the centre.
        go.tag = "Popup";
        T popup = go.AddComponent<T>();
        popup._tweenPosition = Tween<TweenPosition>(go, new Vector3(0f, -1280f, 0f), Vector3.zero);
        return popup;
    }

    public static BoxCollider2D Collider(GameObject go, float width, float height)
    {
        BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    public static ParticleSystem Particle(GameObject parent, string name, float lifetime = 0.5f)
    {
        ParticleSystem particle = Add<ParticleSystem>(parent, name);
        ParticleSystem.MainModule main = particle.main;
        main.duration = lifetime;
        main.startLifetimeMultiplier = lifetime;
        return particle;
    }

    public static Animation Clip(GameObject go, string clipName, float length)
    {
        Animation animation = go.AddComponent<Animation>();
        AnimationClip clip = new AnimationClip { name = clipName, length = length };
        animation.AddClip(clip, clipName);
        return animation;
    }

    public static GameObject UIRoot<T>(string name, BaseScene scene, out T root, bool camera = true) where T : UIRoot_Base
    {
        GameObject go = Obj(null, name);
        go.AddComponent<UIRoot>();
        root = go.AddComponent<T>();
        // Links both ways: the root knows its scene and the scene knows its root.
        root._sceneOwner = scene;
        scene._uiRoot = root;
        // With camera false, the root object itself is returned. Otherwise a child Camera object
        // carrying Camera and UICamera is returned. Callers place their UI under whichever object
        // comes back.
        if (!camera)
        {
            return go;
        }
        GameObject cam = Obj(go, "Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        return cam;
    }
}
