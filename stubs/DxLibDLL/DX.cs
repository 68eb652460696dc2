// Stand-in for the DX Library's .NET wrapper (namespace DxLibDLL, class DX), so that the game runs
// under Mono: it draws into a Windows Forms window with System.Drawing, reads that window's keyboard,
// reads files from plain folders and plays no sound. Only the members the game calls are here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DxLibDLL
{
	public static class DX
	{
		public const int TRUE = 1;
		public const int FALSE = 0;
		public const int DX_SCREEN_BACK = -2;
		public const int DX_BLENDMODE_NOBLEND = 0;
		public const int DX_BLENDMODE_ALPHA = 1;
		public const int DX_PLAYTYPE_BACK = 1;
		public const int DX_PLAYTYPE_LOOP = 3;
		public const int DX_INPUT_KEY_PAD1 = 0x1001;
		public const int KEY_INPUT_ESCAPE = 0x01;
		public const int PAD_INPUT_DOWN = 0x1;
		public const int PAD_INPUT_LEFT = 0x2;
		public const int PAD_INPUT_RIGHT = 0x4;
		public const int PAD_INPUT_UP = 0x8;
		public const int PAD_INPUT_1 = 0x10;
		public const int PAD_INPUT_2 = 0x20;
		public const int PAD_INPUT_3 = 0x40;
		public const int PAD_INPUT_4 = 0x80;
		public const int PAD_INPUT_5 = 0x100;
		public const int PAD_INPUT_6 = 0x200;
		public const int PAD_INPUT_7 = 0x400;
		public const int PAD_INPUT_8 = 0x800;
		public const int PAD_INPUT_9 = 0x1000;
		public const int PAD_INPUT_10 = 0x2000;

		// Key i of this list sets bit 1 << i of the pad state: the arrows, then buttons 1 to 10.
		static readonly Keys[] padKeys = { Keys.Down, Keys.Left, Keys.Right, Keys.Up, Keys.Z, Keys.X, Keys.C, Keys.A, Keys.S, Keys.D, Keys.Q, Keys.W, Keys.Escape, Keys.Space };
		static readonly HashSet<Keys> held = new HashSet<Keys>();

		static string title = "";
		static int width = 640;
		static int height = 480;
		static Window window;
		static bool closed;
		static Bitmap back;
		static Graphics screen;
		static int alpha = 255;
		static string fontName = "";
		static int fontSize = 16;
		static Font font;
		// Handle 0 stands for "never loaded" in every list.
		static readonly List<Image> graphs = new List<Image> { null };
		static readonly List<string> sounds = new List<string> { null };
		static readonly List<bool> playing = new List<bool> { false };
		static readonly Dictionary<int, StreamReader> files = new Dictionary<int, StreamReader>();
		static int nextFile = 1;

		class Window : Form
		{
			public Window()
			{
				SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
				FormBorderStyle = FormBorderStyle.FixedSingle;
				MaximizeBox = false;
				KeyDown += (s, e) => held.Add(e.KeyCode);
				KeyUp += (s, e) => held.Remove(e.KeyCode);
				Paint += (s, e) => e.Graphics.DrawImageUnscaled(back, 0, 0);
				FormClosed += (s, e) => closed = true;
			}

			// Arrow keys reach KeyDown like the others.
			protected override bool IsInputKey(Keys keyData)
			{
				return true;
			}
		}

		// Window
		public static int SetMainWindowText(string text)
		{
			title = text;
			return 0;
		}

		public static int SetGraphMode(int w, int h, int colorBits)
		{
			width = w;
			height = h;
			return 0;
		}

		/// <summary>
		/// These settings do nothing here, whereas the DX Library honours each: the stub always
		/// uses a window, never waits for vertical sync and always draws to its own bitmap.
		/// </summary>
		public static int ChangeWindowMode(int flag) { return 0; }
		public static int SetWaitVSyncFlag(int flag) { return 0; }
		public static int SetDrawScreen(int drawScreen) { return 0; }
		public static int SetUseDXArchiveFlag(int flag) { return 0; }
		public static int SetDXArchiveExtension(string extension) { return 0; }

		public static int DxLib_Init()
		{
			try
			{
				back = new Bitmap(width, height);
				screen = Graphics.FromImage(back);
				screen.InterpolationMode = InterpolationMode.NearestNeighbor;
				window = new Window { Text = title, ClientSize = new Size(width, height) };
				window.Show();
				Application.DoEvents();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return -1;
			}
			return 0;
		}

		public static int DxLib_End()
		{
			if (window != null && !closed)
				window.Close();
			closed = true;
			return 0;
		}

		// Drawing
		public static uint GetColor(int red, int green, int blue)
		{
			return (uint)((red << 16) | (green << 8) | blue);
		}

		static Color ToColor(uint colour)
		{
			return Color.FromArgb(alpha, (int)(colour >> 16) & 255, (int)(colour >> 8) & 255, (int)colour & 255);
		}

		public static int ClearDrawScreen()
		{
			screen.Clear(Color.Black);
			return 0;
		}

		public static int ScreenFlip()
		{
			if (window == null || closed)
				return -1;
			using (Graphics g = window.CreateGraphics())
				g.DrawImageUnscaled(back, 0, 0);
			return 0;
		}

		public static int SetDrawBlendMode(int blendMode, int param)
		{
			// Only alpha blending is honoured. Any other mode, such as additive, draws opaque
			// here, unlike the DX Library.
			alpha = blendMode == DX_BLENDMODE_ALPHA ? Math.Max(0, Math.Min(255, param)) : 255;
			return 0;
		}

		public static int LoadGraph(string fileName)
		{
			try
			{
				using (Image image = Image.FromFile(LocalPath(fileName)))
					graphs.Add(new Bitmap(image));
			}
			catch (Exception)
			{
				return -1;
			}
			return graphs.Count - 1;
		}

		public static int DerivationGraph(int srcX, int srcY, int w, int h, int srcGraphHandle)
		{
			Bitmap source = Graph(srcGraphHandle) as Bitmap;
			if (source == null)
				return -1;
			graphs.Add(source.Clone(new Rectangle(srcX, srcY, w, h), PixelFormat.Format32bppArgb));
			return graphs.Count - 1;
		}

		static Image Graph(int handle)
		{
			return handle > 0 && handle < graphs.Count ? graphs[handle] : null;
		}

		// Draws the image with its corner (or its centre) at x, y, turned by angle radians,
		// scaled, and mirrored left to right when turn is set.
		static int Put(int handle, float x, float y, bool centred, double angle, float scaleX, float scaleY, bool turn)
		{
			Image image = Graph(handle);
			if (image == null)
				return -1;
			int originX = centred ? image.Width / 2 : (turn ? image.Width : 0);
			int originY = centred ? image.Height / 2 : 0;
			ImageAttributes attributes = null;
			if (alpha < 255)
			{
				attributes = new ImageAttributes();
				attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
			}
			screen.TranslateTransform(x, y);
			screen.RotateTransform((float)(angle * 180.0 / Math.PI));
			screen.ScaleTransform(turn ? -scaleX : scaleX, scaleY);
			using (attributes)
				screen.DrawImage(image, new Rectangle(-originX, -originY, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			screen.ResetTransform();
			return 0;
		}

		public static int DrawGraph(int x, int y, int grHandle, int transFlag)
		{
			return Put(grHandle, x, y, false, 0, 1, 1, false);
		}

		public static int DrawTurnGraph(int x, int y, int grHandle, int transFlag)
		{
			return Put(grHandle, x, y, false, 0, 1, 1, true);
		}

		public static int DrawExtendGraph(int x1, int y1, int x2, int y2, int grHandle, int transFlag)
		{
			Image image = Graph(grHandle);
			if (image == null)
				return -1;
			return Put(grHandle, x1, y1, false, 0, (x2 - x1) / (float)image.Width, (y2 - y1) / (float)image.Height, false);
		}

		public static int DrawRotaGraph(int x, int y, double exRate, double angle, int grHandle, int transFlag, int turnFlag)
		{
			return Put(grHandle, x, y, true, angle, (float)exRate, (float)exRate, turnFlag != FALSE);
		}

		public static int DrawBox(int x1, int y1, int x2, int y2, uint colour, int fillFlag)
		{
			if (fillFlag != FALSE)
			{
				using (Brush brush = new SolidBrush(ToColor(colour)))
					screen.FillRectangle(brush, x1, y1, x2 - x1, y2 - y1);
			}
			else
			{
				using (Pen pen = new Pen(ToColor(colour)))
					screen.DrawRectangle(pen, x1, y1, x2 - x1 - 1, y2 - y1 - 1);
			}
			return 0;
		}

		public static int ChangeFont(string name)
		{
			fontName = name;
			font = null;
			return 0;
		}

		public static int SetFontSize(int size)
		{
			fontSize = size;
			font = null;
			return 0;
		}

		// The font asked for, else an installed fixed-width one with Japanese glyphs, else the default.
		static Font CurrentFont()
		{
			if (font == null)
			{
				string chosen = null;
				foreach (FontFamily family in new InstalledFontCollection().Families)
				{
					if (family.Name == fontName)
					{
						chosen = family.Name;
						break;
					}
					if (chosen == null && family.Name.Contains("Mono CJK JP"))
						chosen = family.Name;
				}
				font = new Font(chosen ?? FontFamily.GenericSansSerif.Name, fontSize, GraphicsUnit.Pixel);
			}
			return font;
		}

		public static int DrawString(int x, int y, string text, uint colour)
		{
			using (Brush brush = new SolidBrush(ToColor(colour)))
				screen.DrawString(text, CurrentFont(), brush, x, y, StringFormat.GenericTypographic);
			return 0;
		}

		// Input
		public static int ProcessMessage()
		{
			Application.DoEvents();
			return window == null || closed ? -1 : 0;
		}

		public static int GetJoypadInputState(int inputType)
		{
			// inputType is ignored and no joypad is read, only this window's keys. The DX Library
			// also merges pad 1 for DX_INPUT_KEY_PAD1.
			int state = 0;
			for (int i = 0; i < padKeys.Length; i++)
			{
				if (held.Contains(padKeys[i]))
					state |= 1 << i;
			}
			return state;
		}

		public static int CheckHitKey(int keyCode)
		{
			// Only Escape is answered. Any other key code gives 0 here, unlike the DX Library,
			// which reports that key.
			return keyCode == KEY_INPUT_ESCAPE && held.Contains(Keys.Escape) ? 1 : 0;
		}

		// Time
		public static int GetNowCount()
		{
			return Environment.TickCount;
		}

		public static int WaitTimer(int waitTime)
		{
			int end = Environment.TickCount + waitTime;
			while (Environment.TickCount - end < 0)
			{
				Application.DoEvents();
				Thread.Sleep(1);
			}
			return 0;
		}

		// Files
		static string LocalPath(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		public static int FileRead_size(string filePath)
		{
			FileInfo info = new FileInfo(LocalPath(filePath));
			return info.Exists ? (int)info.Length : -1;
		}

		public static int FileRead_open(string filePath)
		{
			try
			{
				files[nextFile] = new StreamReader(LocalPath(filePath), Encoding.GetEncoding("Shift_JIS"));
			}
			catch (Exception)
			{
				return 0;
			}
			return nextFile++;
		}

		public static int FileRead_gets(StringBuilder buffer, int bufferSize, int fileHandle)
		{
			StreamReader reader;
			string line = files.TryGetValue(fileHandle, out reader) ? reader.ReadLine() : null;
			buffer.Clear();
			if (line == null)
				return -1;
			// bufferSize is ignored, so a whole line is returned however long it is, whereas the
			// DX Library stops at the buffer size.
			buffer.Append(line);
			return line.Length;
		}

		public static int FileRead_close(int fileHandle)
		{
			StreamReader reader;
			if (!files.TryGetValue(fileHandle, out reader))
				return -1;
			reader.Dispose();
			files.Remove(fileHandle);
			return 0;
		}

		// Sound: nothing is heard, so only what is playing is kept.
		public static int LoadSoundMem(string fileName)
		{
			// Loading never fails and the file is never opened, whereas the DX Library returns -1
			// when it cannot load the sound.
			sounds.Add(fileName);
			playing.Add(false);
			return sounds.Count - 1;
		}

		static bool IsSound(int handle)
		{
			return handle > 0 && handle < sounds.Count;
		}

		public static int PlaySoundMem(int soundHandle, int playType)
		{
			if (!IsSound(soundHandle))
				return -1;
			// playType is ignored, and nothing but StopSoundMem ever clears this flag, so
			// CheckSoundMem keeps reporting a one-shot sound as playing. The DX Library reports it
			// stopped once it ends.
			playing[soundHandle] = true;
			Console.Error.WriteLine("sound: " + sounds[soundHandle]);
			return 0;
		}

		public static int CheckSoundMem(int soundHandle)
		{
			if (!IsSound(soundHandle))
				return -1;
			return playing[soundHandle] ? TRUE : FALSE;
		}

		public static int StopSoundMem(int soundHandle)
		{
			if (!IsSound(soundHandle))
				return -1;
			playing[soundHandle] = false;
			return 0;
		}
	}
}
