// The scenes GameAsterings and the level scenes.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        static void GameScenes()
        {
            // The game page is registered under its bare name and the levels under paths. With two
            // planets this gives twenty level scenes, from ".../Moon/Level_0.unity" to
            // ".../Mars/Level_9.unity", all built by the same Level method.
            Scene("GameAsterings", GameAsterings);
            foreach (string planet in Planets)
                for (int n = 0; n < 10; n++)
                    Scene("Assets/_GAME_FILES/Scenes/GameLevels/" + planet + "/Level_" + n + ".unity", Level);
        }

        // The game page: the controller and its managers, the ring, the tunnel that carries the level, the camera and the canvases.
        static void GameAsterings()
        {
            // The controller and the arcade power-up manager share one object.
            GameObject game = Obj("GameController", typeof(GameController), typeof(ArcadePowerUpsManager));
            var controller = game.GetComponent<GameController>();
            var levels = Comp<mLevelsManager>("mLevelsManager");
            Obj("LevelTimerManager", typeof(LevelTimerManager));

            GameObject rig = Obj("CameraRig");
            // The camera is a child of the rig and carries the "MainCamera" tag, which Unity's
            // Camera.main looks for.
            GameObject camera = Obj("Main Camera", rig, "MainCamera", typeof(Camera), typeof(AmplifyColorEffect), typeof(AmplifyColorDisableOnUnsupported), typeof(mChromaticAberrationController));
            // The camera renders into a 1×1 texture with a 16-bit depth buffer.
            camera.GetComponent<Camera>().targetTexture = new RenderTexture(1, 1, 16);
            Set(Comp<DynamicQualitySystemManager>("DynamicQualitySystemManager"), "MainGameCamera", camera.GetComponent<Camera>());

            // The level moves left under the ring: its scene's objects are parented to the tunnel, whose distance counts from TunnelStart.
            var tunnel = Comp<TunnelTile>("TunnelTile");
            // The tunnel's start and end are separate root objects, and the tunnel receives only
            // their transforms.
            Set(tunnel, "startTransform", Obj("TunnelStart").transform);
            Set(tunnel, "endTransform", Obj("TunnelEnd").transform);
            GameObject parallax = Obj("ParallaxContainer");
            Set(Comp<ParallaxGroundManager>("ParallaxGroundManager"), "ParallaxContainer", parallax);
            // The levels manager receives the tunnel object and the parallax container.
            Set(levels, "LevelParentObject", tunnel.gameObject);
            Set(levels, "ParallaxContainerObject", parallax);
            Set(controller, "mBGScroller_A", Comp<BG_Scroller>("BG_A"));
            Set(controller, "mBGScroller_B", Comp<BG_Scroller>("BG_B"));
            // The two cube-box objects carry MeshRenderers.
            Set(controller, "CubeBoxTop", Obj("CubeBoxTop", typeof(MeshRenderer)));
            Set(controller, "CubeBoxBottom", Obj("CubeBoxBottom", typeof(MeshRenderer)));
            Obj("MidGroundEnabler", typeof(MidGroundEnabler));
            Obj("FPSManager", typeof(FPSManager));
            Obj("IceSnowManager", typeof(IceSnowManager));

            // The ring: its collider object is "RingContainer" (as the jelly and the snow check); the triggers are its children.
            GameObject ring = Obj("RingContainer", typeof(PlayerModelManager), typeof(FlappyRingController), typeof(RingColliderSwitcher), typeof(Rigidbody), typeof(BoxCollider));
            // The ring's child "RingObject" has no components. PlayerModelManager and
            // FlappyRingController both receive this same object.
            GameObject ringObject = Child(ring, "RingObject");
            // Two of the triggers are tagged with their own names; VolumeCollectTrigger has no
            // tag.
            Obj("AvatarVolumeTrigger", ring, "AvatarVolumeTrigger", typeof(BoxCollider));
            Obj("VisibilityTrigger", ring, "VisibilityTrigger", typeof(BoxCollider));
            Obj("VolumeCollectTrigger", ring, null, typeof(BoxCollider));
            var player = ring.GetComponent<PlayerModelManager>();
            Set(player, "RingObject", ringObject);
            // The ring's start position is the transform of a separate root object.
            Set(player, "StartPosition", Obj("RingStartPosition").transform);
            var flappy = ring.GetComponent<FlappyRingController>();
            Set(flappy, "RingRigidBody", ring.GetComponent<Rigidbody>());
            Set(flappy, "RingObject", ringObject);
            Set(controller, "RingContainer", ring);
            GameObject explosion = Obj("RingExplosionController", typeof(RingExplosionController));
            Child(explosion, "RingCubes", typeof(ParticleSystem), typeof(ParticleSystemRenderer));
            Obj("RingWarpSystemManager", typeof(RingWarpSystemManager));
            // The record line container is a prefab, so Fill looks only inside it for its
            // references.
            Set(controller, "RecordLineObjectContainer", Prefab("RecordLineObjectContainer"));

            // Canvases.
            GameObject transition = Obj("TransitionCanvas", typeof(Canvas), typeof(CanvasGroup));
            Set(controller, "TransitionCanvasObject", transition);

            var ready = Comp<GameReadyCanvasManager>("GameReadyCanvasManager");
            // The ready canvas is a child of its manager's object, and the text labels are
            // children of the canvas.
            GameObject readyCanvas = Obj("GameReadyCanvas", ready.gameObject, null, typeof(Canvas));
            Set(ready, "GameReadyCanvas", readyCanvas);
            Set(ready, "LevelLabelText", Comp<Text>("LevelLabel", readyCanvas));
            Set(ready, "ReadyLabelText", Comp<Text>("ReadyLabel", readyCanvas));
            Set(ready, "TapToPlayText", Comp<Text>("TapToPlay", readyCanvas));
            Set(ready, "recordLabelText", Comp<Text>("RecordLabel", readyCanvas));
            Set(ready, "recordInfoText", Comp<Text>("RecordInfo", readyCanvas));
            // The start button's handler is the ready manager's own TapToStart_BTN.
            Btn(readyCanvas, "TapToStart_BTN", ready.TapToStart_BTN);

            var tips = Comp<BasicTipsCanvasManager>("BasicTipsCanvasManager");
            GameObject tipsCanvas = Obj("TipsCanvas", tips.gameObject, null, typeof(Canvas));
            Set(tips, "TipsCanvas", tipsCanvas.GetComponent<Canvas>());
            Set(tips, "TipText", Comp<Text>("TipText", tipsCanvas));
            Set(tips, "TapToContinueText", Comp<Text>("TapToContinue", tipsCanvas));
            // The tip list holds two tips, whose texts are "TipsText_1" and "TipsText_2".
            Set(tips, "CurrentTipsList", new List<BasicTipObject> { new BasicTipObject { Text = "TipsText_1" }, new BasicTipObject { Text = "TipsText_2" } });
            Btn(tipsCanvas, "TapToContinue_BTN", tips.TapToContinue_BTN);

            GameObject hud = Obj("InGameCanvas", typeof(InGameCanvasManager), typeof(Canvas), typeof(CanvasGroup));
            var inGame = hud.GetComponent<InGameCanvasManager>();
            Set(inGame, "TMP_StarsCollectedText", Comp<TextMeshProUGUI>("GemsValue", hud));
            Set(inGame, "TMP_TimerLabelText", Comp<TextMeshProUGUI>("TimerLabel", hud));
            Set(inGame, "TMP_TimerValueText", Comp<TextMeshProUGUI>("TimerValue", hud));
            var context = Comp<InGameContextualInfoManager>("InGameContextualInfoManager");
            Set(context, "CtxItemPrefab1", Prefab("CtxItemPrefab1", typeof(InGameContextualItemPrefabManager)));
            // LevelContainer is a public field, assigned directly to the tunnel's transform.
            context.LevelContainer = tunnel.transform;

            GameObject control = Obj("MainControlCanvas", typeof(Canvas), typeof(MainControlCanvasManager));
            // The tap button is created with a null handler, and the control canvas manager stores
            // it.
            Set(control.GetComponent<MainControlCanvasManager>(), "TapButton", Btn(control, "TapButton", null));
            Set(controller, "MainControlCanvas", control);

            GameObject over = Obj("GameOverCanvas", typeof(Canvas), typeof(GameOverCanvasManager));
            Set(controller, "GameOverCanvas", over);
            var gameOver = over.GetComponent<GameOverCanvasManager>();
            Set(gameOver, "CompletedLabelText", Comp<Text>("CompletedLabel", over));
            Set(gameOver, "CompletedValueText", Comp<Text>("CompletedValue", over));
            Set(gameOver, "UnlockNextLevelButton", Btn(over, "UnlockNextLevel_BTN", controller.UnlockLevel_BTN));
            Set(gameOver, "RemoveADSButton", Btn(over, "NoADS_BTN", controller.NoADS_BTN));
            // For the Retry and Home buttons the manager stores the Text found under each button,
            // not the button itself.
            Set(gameOver, "BTNRetryText", Btn(over, "Retry_BTN", controller.RestartLevel_BTN).GetComponentInChildren<Text>());
            Set(gameOver, "BTNHomeText", Btn(over, "Home_BTN", controller.GoHome_BTN).GetComponentInChildren<Text>());
            // The back button's label is "<".
            Btn(over, "Back_BTN", controller.GoBack_BTN, "<");
            Btn(over, "Share_BTN", gameOver.BTN_Share);

            GameObject completed = Obj("LevelCompletedCanvas", typeof(Canvas), typeof(LevelCompletedCanvasManager));
            var done = completed.GetComponent<LevelCompletedCanvasManager>();
            Set(done, "mCanvas", completed.GetComponent<Canvas>());
            foreach (string label in new[] { "LevelNameText", "LevelCompletedText", "gemsLabelText", "gemsValueText", "gemsGAPText", "timeLabelText", "timeValueText", "timeGAPText", "scoreLabelText", "scoreBonusLabelText", "scoreValueText", "scoreGAPText" })
                Set(done, label, Comp<Text>(label.Replace("Text", ""), completed));
            foreach (string star in new[] { "Star01", "Star02", "Star03" })
            {
                // Each star is a Text showing "*". Its field, for example "Star01_GO", receives
                // the star's game object.
                Text text = Comp<Text>(star, completed);
                text.text = "*";
                Set(done, star + "_GO", text.gameObject);
            }
            Set(done, "BTNHomeText", Btn(completed, "CompletedHome_BTN", controller.GoHome_BTN).GetComponentInChildren<Text>());
            Set(done, "BTNRetryText", Btn(completed, "CompletedRetry_BTN", controller.RestartLevel_BTN).GetComponentInChildren<Text>());
            Set(done, "BTNNextText", Btn(completed, "Next_BTN", controller.PlayNextLevel_BTN).GetComponentInChildren<Text>());
            // The double-gems button is labelled "x2", and its handler is the completed-canvas
            // manager's own method.
            Set(done, "DuobleGemsWithAD_Button", Btn(completed, "DoubleGems_BTN", done.DoubleGemsWithAD_BTN, "x2"));
            Btn(completed, "CompletedShare_BTN", done.BTN_Share);

            var record = Comp<NewRecordCanvasManager>("NewRecordCanvasManager");
            // The record canvas is a child of its manager's object, like the ready and tips
            // canvases.
            GameObject recordCanvas = Obj("NewRecordCanvas", record.gameObject, null, typeof(Canvas));
            Set(record, "recordCanvas", recordCanvas.GetComponent<Canvas>());
            Set(record, "RecordLabelText", Comp<Text>("NewRecordLabel", recordCanvas));

            GameObject restart = Obj("RestartFromCheckpointCanvas", typeof(Canvas), typeof(RestartFromCheckpointCanvasManager));
            var checkpoint = restart.GetComponent<RestartFromCheckpointCanvasManager>();
            Set(checkpoint, "mCanvas", restart.GetComponent<Canvas>());
            Set(checkpoint, "Title", Comp<Text>("ContinueTitle", restart));
            Set(checkpoint, "CountDownLabel", Comp<Text>("CountDown", restart));
            Set(checkpoint, "TMP_GemsToUnlockText", Comp<TextMeshProUGUI>("ContinuePrice", restart));
            Set(checkpoint, "RestartWithGemsButton", Btn(restart, "RestartWithGems_BTN", checkpoint.RestartWithGems_BTN));
            Set(checkpoint, "RestartWithADSButton", Btn(restart, "RestartWithADS_BTN", checkpoint.RestartWithADS_BTN));
            // SkipLabel is a TextMeshProUGUI created on the skip button's own object.
            Set(checkpoint, "SkipLabel", Comp<TextMeshProUGUI>("SkipLabel", Btn(restart, "SkipToGameOver_BTN", checkpoint.SkipToGameOver_BTN).gameObject));
        }

        // A level scene: the foreground (moved by the tunnel) with the start, the finish and one of each level element; the parallax.
        static void Level()
        {
            // The level has two roots, one tagged LevelSceneForeground and one tagged
            // LevelSceneParallax. Every element below hangs from the foreground, and the parallax
            // root stays empty.
            GameObject root = Obj("LevelForeground", null, "LevelSceneForeground");
            Obj("LevelParallax", null, "LevelSceneParallax");
            Obj("AvatarStart", root, "AvatarStart", typeof(AvatarStartPrefabManager));
            // At places objects by world x and y. The finish at x = 30 lies past every other
            // element, the farthest of which is the moving cube at x = 27.
            GameObject finish = At(Obj("LevelCompleted", root, "LevelCompleteTrigger", typeof(LevelCompletedPrefabManager)), 30, 0);
            // The finish trigger has no At call, so it sits at the finish's own position (30, 0).
            Obj("LevelCompleteTrigger", finish, null, typeof(LevelCompletedTrigger), typeof(BoxCollider));

            // A wire of gems: a curve that lays wire steps (start node, wire, end node) when the ring's visibility trigger reaches it.
            var wire = At(Obj("GemWire", root, null, typeof(mConstantSpeedAlongCurve)), 4, 0).GetComponent<mConstantSpeedAlongCurve>();
            // The curve runs from x = 4 to x = 7, and its two control points are raised to y =
            // 0.5.
            wire.startPoint = At(Child(wire.gameObject, "WireStart"), 4, 0).transform;
            wire.controlPointStart = At(Child(wire.gameObject, "WireControlStart"), 5, 0.5f).transform;
            wire.controlPointEnd = At(Child(wire.gameObject, "WireControlEnd"), 6, 0.5f).transform;
            wire.endPoint = At(Child(wire.gameObject, "WireEnd"), 7, 0).transform;
            // The step prefab is made inside the level build, so its three node children belong to
            // it. Fill searches only within it, and Done turns it into a prefab.
            GameObject step = Prefab("WireStepPrefab", typeof(WireStepPrefabManager));
            var stepManager = step.GetComponent<WireStepPrefabManager>();
            // Each node gets its own tag. The start node is flagged isStart, the wire node isWire,
            // and the end node has both flags false.
            foreach (var (node, tag) in new[] { ("CubeNodeStart", "GemStart"), ("CubeWire", "GemWire"), ("CubeNodeEnd", "GemEnd") })
            {
                var collider = Obj(node, step, tag, typeof(WireStepCollider), typeof(BoxCollider)).GetComponent<WireStepCollider>();
                Set(collider, "isStart", node == "CubeNodeStart");
                Set(collider, "isWire", node == "CubeWire");
                // The step manager's field for each node has the node's own name, for example
                // "CubeWire".
                Set(stepManager, node, collider.gameObject);
            }
            Set(wire, "WireStepPrefab", step);

            GameObject bomb = At(Obj("Bomb", root, null, typeof(BombPrefabManager), typeof(BoxCollider)), 8, 0);
            // The bomb's gem is a child tagged GemBIG, and it carries the collision trigger.
            Set(bomb.GetComponent<BombPrefabManager>(), "GeometryObj", Obj("BombGem", bomb, "GemBIG", typeof(BombCollisionTrigger), typeof(BoxCollider)));
            Set(bomb.GetComponent<BombPrefabManager>(), "ParticleExplosion", Child(bomb, "BombExplosion", typeof(ParticleSystem)));

            At(Obj("Candy", root, null, typeof(EatableCandy), typeof(BoxCollider), typeof(MeshRenderer)), 10, 0);

            GameObject power = At(Obj("PowerUp", root, null, typeof(PowerUpsPrefabManager), typeof(BoxCollider)), 12, 0);
            // The power-up is fixed to StarsMultiply. Its collider is the one on its own object.
            Set(power.GetComponent<PowerUpsPrefabManager>(), "PUpType", PowerUpsTypes.StarsMultiply);
            Set(power.GetComponent<PowerUpsPrefabManager>(), "PowerUpCollider", power.GetComponent<Collider>());

            // The jelly sits one unit below the line, at (14, -1), and its collider is a child.
            GameObject jelly = At(Obj("Jelly", root, null, typeof(JumpingJelly)), 14, -1);
            Child(jelly, "JumpingJellyCollider", typeof(JumpingJellyCollider), typeof(BoxCollider));

            var door = At(Obj("Door", root, null, typeof(DoorObjectManager), typeof(BoxCollider)), 17, 1).GetComponent<DoorObjectManager>();
            // The door's offset limit is a public field, set directly.
            door.maxYOffsetPosition = 2;
            GameObject doorSwitch = At(Obj("DoorSwitch", root, null, typeof(DoorSwitchManager), typeof(BoxCollider)), 16, 0);
            // The switch at x = 16 comes just before the door at x = 17 and lists that one door.
            Set(doorSwitch.GetComponent<DoorSwitchManager>(), "DoorsList", new List<DoorObjectManager> { door });

            // Two lifts in a row: the first hands the ring on to the second (built first, so its triggers find it).
            var nextLift = At(Obj("NextSpaceLift", root, null, typeof(SpaceLiftPrefabManager)), 22, 1).GetComponent<SpaceLiftPrefabManager>();
            Set(nextLift, "StartObj", At(Obj("NextSpaceLiftStart", nextLift.gameObject, null, typeof(SpaceLiftTrigger), typeof(BoxCollider)), 21, 1));
            Set(nextLift, "EndObj", At(Obj("NextSpaceLiftEnd", nextLift.gameObject, null, typeof(SpaceLiftTrigger), typeof(BoxCollider), typeof(MeshRenderer)), 23, 1));
            // Index 0 is the start trigger and index 1 the end trigger, because
            // GetComponentsInChildren returns components in hierarchy order and the start child
            // was created first. These triggers get no manager through Set, so Fill gives them the
            // first SpaceLiftPrefabManager in build order, which is nextLift.
            nextLift.GetComponentsInChildren<SpaceLiftTrigger>()[0].isStart = true;
            nextLift.GetComponentsInChildren<SpaceLiftTrigger>()[1].isEnd = true;
            var lift = At(Obj("SpaceLift", root, null, typeof(SpaceLiftPrefabManager)), 19, 0).GetComponent<SpaceLiftPrefabManager>();
            Set(lift, "nextSpaceLift", nextLift);
            var liftStart = At(Obj("SpaceLiftStart", lift.gameObject, null, typeof(SpaceLiftTrigger), typeof(BoxCollider)), 18, -1).GetComponent<SpaceLiftTrigger>();
            // The first lift ends at (21, 1), the same point where the next lift's start trigger
            // sits.
            var liftEnd = At(Obj("SpaceLiftEnd", lift.gameObject, null, typeof(SpaceLiftTrigger), typeof(BoxCollider), typeof(MeshRenderer)), 21, 1).GetComponent<SpaceLiftTrigger>();
            liftStart.isStart = true;
            liftEnd.isEnd = true;
            Set(liftStart, "mSpaceLiftPrefabManager", lift);
            Set(liftEnd, "mSpaceLiftPrefabManager", lift);
            Set(lift, "StartObj", liftStart.gameObject);
            Set(lift, "EndObj", liftEnd.gameObject);
            // The first lift's end speed is 2.5.
            Set(lift, "endSpeed", 2.5f);

            var speed = At(Obj("SpeedTrigger", root, null, typeof(SpeedTriggerManager), typeof(BoxCollider)), 23, 0).GetComponent<SpeedTriggerManager>();
            Set(speed, "newSpeed", 1.5f);
            // The speed trigger at x = 23 sets the speed to 1.5 and keeps the time scale at 1.
            Set(speed, "slowTimeScale", 1f);

            // A checkpoint: its check collider sets it, its restart collider (active when the level restarts from it) ends its line.
            var check = At(Obj("CheckPoint", root, null, typeof(CheckPointPrefabManager)), 15, 0).GetComponent<CheckPointPrefabManager>();
            GameObject colliders = Child(check.gameObject, "CheckColliders");
            var checkCollider = Obj("CheckCollider", colliders, null, typeof(CheckColliderManager), typeof(BoxCollider)).GetComponent<CheckColliderManager>();
            // The respawn point sits half a unit above the checkpoint, at (15, 0.5).
            Set(checkCollider, "RespwanTransform", At(Child(check.gameObject, "CheckPointRespawn"), 15, 0.5f).transform);
            Set(check, "CheckCollidersContainer", colliders);
            // The restart collider is a direct child of the checkpoint and is passed as a
            // GameObject, while the check collider sits inside the CheckColliders container.
            Set(check, "RestartTriggerCollider", Obj("RestartTriggerCollider", check.gameObject, null, typeof(RestartTriggerColliderManager), typeof(BoxCollider)));
            Set(check, "PhotoCellUP", Child(check.gameObject, "PhotoCellUP", typeof(MeshRenderer)));
            Set(check, "PhotoCellDOWN", Child(check.gameObject, "PhotoCellDOWN", typeof(MeshRenderer)));

            // The tunnel: the ring bumps along a border cube; a cube cake in its way is a crash.
            At(Obj("BorderCube", root, "BorderCube", typeof(BoxCollider)), 12, 2.5f);
            At(Obj("CubeCake", root, null, typeof(CubeCakePrefabManager), typeof(BoxCollider), typeof(MeshRenderer), typeof(GeometryTrigger)), 25, 0);
            // The moving cube's offset limit is 1, a public field set directly.
            At(Obj("MovingCube", root, null, typeof(MovingObjectsScript), typeof(BoxCollider), typeof(MeshRenderer)), 27, 1).GetComponent<MovingObjectsScript>().maxYOffsetPosition = 1;
        }

        /// <summary>
        /// At sets the world position after parenting, with z always 0, and returns the same object
        /// so a call can be chained inside Set or GetComponent.
        /// </summary>
        static GameObject At(GameObject go, float x, float y)
        {
            go.transform.position = new Vector3(x, y, 0);
            return go;
        }
    }
}
