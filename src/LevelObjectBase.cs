/*
 * Base for damageable level objects: it holds HP, a faction and type, a pause flag driven by pause
 * and resume events, and a list of other level objects overlapping its 2D trigger. Init must run
 * before any trigger callback, since it creates ContactObjects and subscribes to events; TearDown
 * undoes both. Kill removes the object and tells the others to forget it.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LevelObjectBase : MonoBehaviour
{
    public int MaxHP;
    public int StartingHP;
    public int CurrentHP;
    public float DestroyDelay = 1f;
    public bool Destroyed;

    protected bool Destroying;
    protected List<LevelObjectBase> ContactObjects;
    protected bool paused;

    public abstract LevelObjectFaction ObjectFaction { get; }
    public abstract LevelObjectType ObjectType { get; }

    protected abstract void HPZero();

    public virtual void TakeDamage(LevelObjectBase source, int dmg)
    {
        CurrentHP -= dmg;
        // Every hit that leaves HP at or below zero calls HPZero again; Kill's Destroying guard
        // keeps removal to one time.
        if(CurrentHP <= 0)
        {
            HPZero();
        }
    }

    public virtual void Init()
    {
        ContactObjects = new List<LevelObjectBase>();

        EventManager.SubscribeGamePaused(Pause);
        EventManager.SubscribeGameResumed(Resume);
        EventManager.SubscribeObjectDestroyed(RemoveLevelObjectRef);

        CurrentHP = StartingHP;
    }

    protected virtual void TearDown()
    {
        ContactObjects.Clear();
        EventManager.UnsubscribeGamePaused(Pause);
        EventManager.UnsubscribeGameResumed(Resume);
        EventManager.UnsubscribeObjectDestroyed(RemoveLevelObjectRef);
    }

    protected virtual void Kill()
    {
        // Unsubscribing before raising ObjectDestroyed means this object skips its own event; the
        // GameObject itself is destroyed DestroyDelay seconds later.
        if (!Destroying)
        {
            gameObject.SetActive(false);
            Destroying = true;
            TearDown();
            EventManager.TriggerObjectDestroyed(this);
            Destroy(gameObject, DestroyDelay);
        }
    }

    protected void Pause()
    {
        paused = true;
    }

    protected void Resume()
    {
        paused = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(name + ": collider entered target=" + collision.name);
        LevelObjectBase obj = collision.GetComponent<LevelObjectBase>();
        // Colliders without a LevelObjectBase are ignored, and an object is listed at most once.
        if (obj != null && !ContactObjects.Contains(obj))
        {
            ContactObjects.Add(obj);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log(name + ": collider exited target=" + collision.name);
        LevelObjectBase obj = collision.GetComponent<LevelObjectBase>();
        // obj is null for a collider without the component, and RemoveLevelObjectRef accepts that.
        RemoveLevelObjectRef(obj);
    }

    protected virtual void RemoveLevelObjectRef(LevelObjectBase obj)
    {
        if (obj != null && ContactObjects.Contains(obj))
        {
            ContactObjects.Remove(obj);
        }
    }
}
