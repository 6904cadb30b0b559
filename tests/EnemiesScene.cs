/*
 * Builds enemies for Level 1 tests, each set up as a Level 1 scene enemy would be. EnemyObject
 * gives each one a square box collider, a body and an Animator on the Enemy layer. The enemy
 * script is then added and its fields are set by name with chained Set calls. The tests call these
 * builders inside Play's build delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using static Scenes;

/// <summary>
/// Enemies placed into Level 1 as the editor would place them: built with the scene, so that
/// GameLevelManager's Awake hands them to the checkpoint on their left.
/// </summary>
static class EnemiesScene
{

    /// <summary>
    /// The walker starts heading left unless moveRight is set. The loop flag decides whether it
    /// keeps patrolling or stops at a limit.
    /// </summary>
    public static EnemyMoveLandNoAttack Walker(float x, float left, float right, bool loop = true, bool moveRight = false)
    {
        EnemyMoveLandNoAttack walker = BuildLandEnemy(null, x, left, right, loop);
        walker.GetComponent<AIEnemyMoveLand>().Set("isMoveRight", moveRight);
        return walker;
    }

    /// <summary>
    /// The size is the side of the square box. The last argument is passed to Body together with
    /// the body type.
    /// </summary>
    static GameObject EnemyObject(string name, float x, float y, float size, RigidbodyType2D type, float gravity)
    {
        GameObject enemy = Make(name, null, x, y, Enemy);
        Box(enemy, size, size);
        Body(enemy, type, gravity);
        Add<Animator>(enemy);
        return enemy;
    }

    public static EnemyMoveLandNoDamageHeader Header(float x)
        => Add<EnemyMoveLandNoDamageHeader>(EnemyObject("EnemyHeader", x, 0.5f, 1, RigidbodyType2D.Kinematic, 1))
            .Set("Hp", 10f).Set("damageCollision", 15f).Set("forceCollision", 300f);

    /// <summary>
    /// Each path point becomes a child of one PathMove object, in the order given, at its world
    /// position.
    /// </summary>
    public static EnemyFly Flyer(float x, float y, params Vector2[] path)
    {
        GameObject fly = EnemyObject("EnemyFly", x, y, 0.8f, RigidbodyType2D.Dynamic, 0);
        GameObject points = Make("PathMove");
        foreach (Vector2 p in path)
        {
            Make("Point", points.transform, p.x, p.y);
        }
        return Add<EnemyFly>(fly).Set("Hp", 10f).Set("damageCollision", 25f).Set("forceCollision", 300f)
            .Set("speedMove", 4f).Set("objFilePathMove", points);
    }

    /// <summary>A monkey hanging left of the first of its anchors (same height, 3 apart).</summary>
    public static EnemyMonkey Monkey(float x, float y, params float[] anchors)
    {
        // The rope is a child placed at the monkey's own position. Every anchor shares the
        // monkey's y and gets its own kinematic body.
        GameObject monkey = EnemyObject("EnemyMonkey", x, y, 0.8f, RigidbodyType2D.Dynamic, 1);
        GameObject rope = Make("Rope", monkey.transform, x, y);
        GameObject points = Make("SetPoints");
        var bodies = new List<Rigidbody2D>();
        foreach (float a in anchors)
        {
            bodies.Add(Body(Make("Anchor", points.transform, a, y), RigidbodyType2D.Kinematic, 0));
        }
        // The joint starts on the first anchor; anchors holds at least one value here.
        Add<DistanceJoint2D>(monkey).connectedBody = bodies[0];
        return Add<EnemyMonkey>(monkey).Set("Hp", 10f).Set("damageCollision", 20f).Set("forceCollision", 300f)
            .Set("tfRope", rope.transform).Set("tfSetPoint", points.transform);
    }

    public static EnemyNoMoveAndAttackBullet Shooter(float x)
    {
        // The bullet template sits under the level's prefab holder: a 0.2-radius trigger circle
        // that lives 2 seconds.
        GameObject bullet = Make("BulletEnemy", Prefabs(), 0, 0, Enemy);
        Add<CircleCollider2D>(bullet).Set("isTrigger", true).radius = 0.2f;
        Body(bullet, RigidbodyType2D.Kinematic, 0);
        Add<BulletEnemyDirection>(bullet).Set("timeLife", 2f);
        GameObject shooter = EnemyObject("EnemyShooter", x, 0.5f, 1, RigidbodyType2D.Dynamic, 0);
        // The firing point is at x - 0.6 and height 0.6, to the shooter's left. The time between
        // shots has limits of 1 and 1.5 seconds.
        return Add<EnemyNoMoveAndAttackBullet>(shooter).Set("Hp", 10f).Set("timeChangeDirection", 2f)
            .Set("limitTimeAttack", new Vector2(1, 1.5f)).Set("objBullet", bullet)
            .Set("tfPointAttackBullet", Make("PointAttack", shooter.transform, x - 0.6f, 0.6f).transform)
            .Set("speedBullet", 5f).Set("damageBullet", 15f).Set("forceCollisionBullet", 200f)
            .Set("damageCollision", 10f).Set("forceCollision", 300f).Set("soundAttackBullet", Clip("shoot"));
    }

    public static CheckPointObjectActivitedEnemy Activator(float x)
    {
        GameObject go = Make("ActivitedEnemy", null, x, 1);
        Box(go, 1, 4, true);
        // The activator is a 1 by 4 trigger at height 1. Its object list starts empty and is
        // filled by the caller.
        return Add<CheckPointObjectActivitedEnemy>(go).Set("listObjectActivited", new List<GameObject>());
    }
}
