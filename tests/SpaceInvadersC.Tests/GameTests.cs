namespace SpaceInvadersC.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    /// <summary>
    /// Drives the real game in a window (under Xvfb when headless) one frame at a time, pressing
    /// keys through the list that Keyboard.GetState reads.
    /// </summary>
    public class GameTests : IDisposable
    {
        private readonly SpaceInvaders game = new SpaceInvaders();

        public GameTests()
        {
            // One Update a frame, so moves can be counted in frames.
            game.IsFixedTimeStep = false;
            game.RunOneFrame();
        }

        public void Dispose()
        {
            game.Dispose();
            // The GL context stays queued for the next Run loop to delete, which would crash once
            // this window is gone; with SDL shut down the delete does nothing and empties the queue.
            typeof(GraphicsDevice).GetMethod("DisposeContexts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        private Player Player => game.Components.OfType<Player>().Single();

        private List<Enemy> Enemies => game.Components.OfType<Enemy>().ToList();

        private List<Missile> Missiles => game.Components.OfType<Missile>().ToList();

        /// <summary>
        /// Holds down exactly the given keys; each new game starts with a list of its own.
        /// </summary>
        private static void Press(params Keys[] keys)
        {
            var pressed = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            pressed.Clear();
            pressed.AddRange(keys);
        }

        private void Frames(int count)
        {
            for (int frame = 0; frame < count; frame++)
                game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until the attackers take their next step, then a little longer so that all
        /// of them have taken it.
        /// </summary>
        private void NextStep()
        {
            float x = Enemies[0].position.X;
            var clock = Stopwatch.StartNew();
            while (Enemies[0].position.X == x && clock.ElapsedMilliseconds < 3000)
                game.RunOneFrame();
            clock.Restart();
            while (clock.ElapsedMilliseconds < 100)
                game.RunOneFrame();
        }

        [Fact]
        public void StartShowsTheShipAndFiveLinesOfTenAttackers()
        {
            Assert.Equal(new Point(980, 500), game.Window.ClientBounds.Size);
            Assert.Equal(new Vector2(465, 417), Player.position);
            var enemies = Enemies;
            Assert.Equal(50, enemies.Count);
            Assert.Equal(new[] { 10f, 64, 118, 172, 226 }, enemies.Select(e => e.position.Y).Distinct());
            Assert.Equal(Enumerable.Range(0, 10).Select(column => 190f + 60 * column), enemies.Select(e => e.position.X).Distinct());
        }

        [Fact]
        public void ArrowKeysMoveTheShipFivePixelsAnUpdateWithinTheScreen()
        {
            Press(Keys.Right);
            Frames(2);
            Assert.Equal(475, Player.position.X);
            Frames(100);
            Assert.Equal(930, Player.position.X);
            Press(Keys.Left);
            Frames(200);
            Assert.Equal(new Vector2(0, 417), Player.position);
        }

        [Fact]
        public void SpaceFiresOneShotFromAboveTheShip()
        {
            Press(Keys.Space);
            Frames(1);
            var missile = Missiles.Single();
            Assert.Equal(new Vector2(478, 363), missile.position);
            Frames(2);
            Assert.Equal(353, missile.position.Y);
            Press();
            Frames(1);
            Press(Keys.Space);
            Frames(1);
            Assert.Same(missile, Missiles.Single());
        }

        [Fact]
        public void AttackersStepTogetherAndTurnAtEitherEdge()
        {
            var enemies = Enemies;
            float[] start = enemies.Select(e => e.position.X).ToArray();
            float offset = 0;
            void Shift(float x)
            {
                enemies.ForEach(e => e.position.X += x);
                offset += x;
            }
            void Expect(float step)
            {
                NextStep();
                offset += step;
                Assert.Equal(start.Select(x => x + offset), enemies.Select(e => e.position.X));
            }

            var clock = Stopwatch.StartNew();
            Expect(10);
            Assert.InRange(clock.ElapsedMilliseconds, 900, 2000);

            // Column 9 at 920: it steps to the right edge at 930, then the block turns.
            Shift(180);
            Expect(10);
            Expect(-10);

            // Column 0 at 10: it steps to the left edge at 0, then the block turns back.
            Shift(-370);
            Expect(-10);
            Expect(10);
        }

        [Fact]
        public void ShotThatReachesTheTopLeavesAndAFreshPressFiresAgain()
        {
            // At X 0 the shot climbs clear of every column of attackers.
            Press(Keys.Left);
            Frames(100);
            Press(Keys.Space);
            Frames(1);
            var first = Missiles.Single();
            Frames(80);
            Assert.Empty(Missiles);
            Press();
            Frames(1);
            Press(Keys.Space);
            Frames(1);
            Assert.NotSame(first, Missiles.Single());
        }

        [Fact]
        public void ShotThatHitsRemovesThatAttackerAndItself()
        {
            // At X 450 the shot spans X 463 to 488, under column 4 alone.
            Press(Keys.Left);
            Frames(3);
            var target = Enemies.Single(e => e.position == new Vector2(430, 226));
            Press(Keys.Space);
            Frames(30);
            Assert.Empty(Missiles);
            Assert.Equal(49, Enemies.Count);
            Assert.DoesNotContain(target, Enemies);
        }

        [Fact]
        public void EscapeEndsRun()
        {
            Press(Keys.Escape);
            game.Run();
        }
    }
}
