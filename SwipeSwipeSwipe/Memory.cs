/*
 * Keeps four decimal swipe values and a Dummy value, and saves them to or loads them from
 * "memory.dat" as key/value lines through Util. The swipe setters raise PropertyChanged only when
 * the value really changes. Load assigns through those setters, so each loaded value that differs
 * from the current one raises a notification. Save also writes Version, but Load drops that key
 * and any unknown key in its default branch.
 */
using System;
using System.ComponentModel;

namespace SwipeSwipeSwipe
{
	class Memory : INotifyPropertyChanged
	{
		const int Version = 1;

		decimal _SwipeLeft;
		decimal _SwipeUp;
		decimal _SwipeRight;
		decimal _SwipeDown;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Unlike the swipe values, setting this raises no PropertyChanged.
		/// </summary>
		public decimal Dummy { get; set; }

		public decimal SwipeLeft
		{
			get
			{
				return _SwipeLeft;
			}
			set
			{
				if (_SwipeLeft != value)
				{
					_SwipeLeft = value;
					OnPropertyChanged(nameof(SwipeLeft));
				}
			}
		}

		public decimal SwipeUp
		{
			get
			{
				return _SwipeUp;
			}
			set
			{
				if (_SwipeUp != value)
				{
					_SwipeUp = value;
					OnPropertyChanged(nameof(SwipeUp));
				}
			}
		}

		public decimal SwipeRight
		{
			get
			{
				return _SwipeRight;
			}
			set
			{
				if (_SwipeRight != value)
				{
					_SwipeRight = value;
					OnPropertyChanged(nameof(SwipeRight));
				}
			}
		}

		public decimal SwipeDown
		{
			get
			{
				return _SwipeDown;
			}
			set
			{
				if (_SwipeDown != value)
				{
					_SwipeDown = value;
					OnPropertyChanged(nameof(SwipeDown));
				}
			}
		}

		/// <summary>
		/// A relative path, which Util resolves under the local application data folder.
		/// </summary>
		string GetFilePath() => "memory.dat";

		public void Load()
		{
			// decimal.Parse throws on an empty or malformed value. Keys applied before that line
			// keep their new values.
			Util.ReadData(GetFilePath(), (key, value) =>
			{
				switch (key)
				{
					case nameof(Dummy):
						Dummy = decimal.Parse(value);
						break;
					case nameof(SwipeLeft):
						SwipeLeft = decimal.Parse(value);
						break;
					case nameof(SwipeUp):
						SwipeUp = decimal.Parse(value);
						break;
					case nameof(SwipeRight):
						SwipeRight = decimal.Parse(value);
						break;
					case nameof(SwipeDown):
						SwipeDown = decimal.Parse(value);
						break;
					default:
						break;
				}
			});
		}

		public void Save()
		{
			// Each value is written with its default string form. Load reads it back with
			// decimal.Parse.
			Util.WriteData(GetFilePath()
				, (nameof(Version), Version)
				, (nameof(Dummy), Dummy)
				, (nameof(SwipeLeft), SwipeLeft)
				, (nameof(SwipeUp), SwipeUp)
				, (nameof(SwipeRight), SwipeRight)
				, (nameof(SwipeDown), SwipeDown)
			);
		}
	}
}
