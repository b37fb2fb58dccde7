/*
 * Checks player movement, pausing and a scene-change zone against one player that the constructor
 * builds with a Rigidbody2D, an Animator and a Movimiento. Each test starts from a fresh engine in
 * the "Tuto" scene through Host, so the body and the animator begin at rest at the origin.
 */
using UnityEngine;
using Xunit;

public class PlayTests : Host
{
    readonly Rigidbody2D body;
    readonly Animator animator;

    public PlayTests()
    {
        GameObject player = Player();
        body = player.AddComponent<Rigidbody2D>();
        animator = player.AddComponent<Animator>();
        player.AddComponent<Movimiento>();
    }

    [Fact]
    public void ArrowsMoveThePlayerAndDriveTheAnimator()
    {
        // One frame with RightArrow held moves the body 0.11 along x, sets the animator's
        // direction to (1, 0) and sets Moviendo to true.
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(0.11f, body.position.x, 4);
        Assert.Equal((1f, 0f, true), (animator.GetFloat("Movimiento X"), animator.GetFloat("Movimiento Y"), animator.GetBool("Moviendo")));
        // Two arrows held together are normalized, so each axis gets 0.11 × 0.70711 ≈ 0.0778. That
        // puts x at 0.11 − 0.0778 ≈ 0.0322 and y at about 0.0778.
        Engine.Frame(KeyCode.LeftArrow, KeyCode.UpArrow);
        Assert.Equal(0.11f - 0.11f * 0.70711f, body.position.x, 4);
        Assert.Equal(0.11f * 0.70711f, body.position.y, 4);
        Assert.Equal(-0.70711f, animator.GetFloat("Movimiento X"), 4);
        // A frame with no keys clears Moviendo and leaves the position where it was.
        Engine.Frame();
        Assert.False(animator.GetBool("Moviendo"));
        Assert.Equal(0.11f * 0.70711f, body.position.y, 4);
    }

    [Fact]
    public void PauseStopsTimeAndThePlayer()
    {
        ControladorPausa pause = Add<ControladorPausa>("Pausa");
        pause.ventanaPausa = Object("Ventana");
        pause.ventanaPausa.SetActive(false);
        // P sets timeScale to 0 and shows the window. A RightArrow frame after that leaves x at 0,
        // so the player does not move while paused.
        Engine.Frame(KeyCode.P);
        Assert.Equal((0f, true), (Time.timeScale, pause.ventanaPausa.activeSelf));
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(0f, body.position.x);
        // A second P brings timeScale back to 1, hides the window and lets the same RightArrow
        // frame move the player again.
        Engine.Frame(KeyCode.P);
        Assert.Equal((1f, false), (Time.timeScale, pause.ventanaPausa.activeSelf));
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(0.11f, body.position.x, 4);
    }

    [Fact]
    public void SceneChangeZoneLoadsItsSceneOnZInside()
    {
        // Marcador and nombreDeEscena are set through Set, which reaches private fields too.
        CambioDeEscena zone = Add<CambioDeEscena>("Puerta");
        GameObject marker = Object("Marcador");
        Set(zone, "Marcador", marker);
        Set(zone, "nombreDeEscena", "Casa");
        GameObject player = GameObject.FindWithTag("Player");
        Engine.Frame();
        Assert.False(marker.activeSelf);
        Enter(zone, player);
        Assert.True(marker.activeSelf);
        Exit(zone, player);
        Assert.False(marker.activeSelf);
        // Z pressed after leaving the zone keeps "Tuto". Only Z pressed while inside loads "Casa".
        Engine.Frame(KeyCode.Z);
        Assert.Equal("Tuto", ActiveScene);
        Enter(zone, player);
        Engine.Frame(KeyCode.Z);
        Assert.Equal("Casa", ActiveScene);
    }
}
