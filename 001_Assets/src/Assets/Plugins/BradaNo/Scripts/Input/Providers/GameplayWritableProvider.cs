/*
 * Builds an input provider whose four axes and eight buttons are writable objects created when the
 * provider is made, rather than objects built from device bindings. The constructor first stores
 * the actions, then adds every field to the base class's axis and button lists. It then walks the
 * action descriptions and hands each one whose save key matches to its field. The binding hooks
 * ignore their arguments and return fresh writable objects, and the provider always reports itself
 * as connected.
 */
using BradaNo.Tools.Input;

namespace DallaLia
{
	// GameplayWritableProvider - classless gameplay provider, writable versions
	public class GameplayWritableProvider : InputProvider
	{
		// Axes
		public readonly AxisWritable	Steering		= new AxisWritable( 1.0f );
		/// <summary>
		/// Gas, Reverse and Brake use the same 1.0f constructor argument as Steering, while
		/// CreateAxisWithBinding uses the parameterless AxisWritable constructor.
		/// </summary>
		public readonly AxisWritable	Gas				= new AxisWritable( 1.0f );
		public readonly AxisWritable	Reverse			= new AxisWritable( 1.0f );
		public readonly AxisWritable	Brake			= new AxisWritable( 1.0f );

		// Buttons
		public readonly ButtonWritable	AttackLeft		= new ButtonWritable();
		public readonly ButtonWritable	AttackRight		= new ButtonWritable();
		public readonly ButtonWritable	Kick			= new ButtonWritable();
		public readonly ButtonWritable	Deflect			= new ButtonWritable();
		public readonly ButtonWritable	SelectWeaponLeft 	= new ButtonWritable();
		public readonly ButtonWritable	SelectWeaponUp		= new ButtonWritable();
		public readonly ButtonWritable	SelectWeaponRight	= new ButtonWritable();
		public readonly ButtonWritable	SelectWeaponDown	= new ButtonWritable();

		/// <summary>
		/// actions must not be null, because its Descriptions is read below; InputActions is stored
		/// first since each Set call receives it.
		/// </summary>
		public GameplayWritableProvider ( InputActions actions )
		{
			// Store input actions
			this.InputActions = actions;
			
			// Add axes
			this.axes.Add( Steering );
			// The order of these Add calls fixes the order of entries in the base axes list, and
			// likewise for buttons below.
			this.axes.Add( Gas );
			this.axes.Add( Reverse );
			this.axes.Add( Brake );
			
			// Add buttons
			this.buttons.Add( AttackLeft );
			this.buttons.Add( AttackRight );
			this.buttons.Add( Kick );
			this.buttons.Add( Deflect );
			this.buttons.Add( SelectWeaponLeft );
			this.buttons.Add( SelectWeaponUp );
			this.buttons.Add( SelectWeaponRight );
			this.buttons.Add( SelectWeaponDown );
			
			// Set input action axes and buttons
			var descriptions = this.InputActions.Descriptions;
			// A description whose saveKey matches no case is skipped. A key that appears twice
			// calls Set again with the same field.
			for( int index = 0; index < descriptions.Count; ++index )
			{
				// A null saveKey matches no case label, so that description is skipped as well.
				switch( descriptions[index].saveKey )
				{
				case "Steering":
					descriptions[index].Set( this.InputActions, Steering );
					break;
				case "Gas":
					descriptions[index].Set( this.InputActions, Gas );
					break;
				case "Reverse":
					descriptions[index].Set( this.InputActions, Reverse );
					break;
				case "Brake":
					descriptions[index].Set( this.InputActions, Brake );
					break;
				case "AttackLeft":	
					descriptions[index].Set( this.InputActions, AttackLeft );
					break;
				case "AttackRight":	
					descriptions[index].Set( this.InputActions, AttackRight );
					break;
				case "Kick":	
					descriptions[index].Set( this.InputActions, Kick );
					break;
				case "Deflect":	
					descriptions[index].Set( this.InputActions, Deflect );
					break;
				case "SelectWeaponLeft":	
					descriptions[index].Set( this.InputActions, SelectWeaponLeft );
					break;
				case "SelectWeaponUp":	
					descriptions[index].Set( this.InputActions, SelectWeaponUp );
					break;
				case "SelectWeaponRight":	
					descriptions[index].Set( this.InputActions, SelectWeaponRight );
					break;
				case "SelectWeaponDown":	
					descriptions[index].Set( this.InputActions, SelectWeaponDown );
					break;
				}
			}
		}

		// Bindings - a writable input is written, never bound
		protected override IButton CreateButtonWithBinding( InputBinding binding, InputActionDescription description )
		{
			// binding and description go unused; each call returns a new instance that is neither
			// a field nor in the buttons list.
			return new ButtonWritable();
		}

		protected override IAxis CreateAxisWithBinding( InputBinding binding, InputActionDescription description )
		{
			// Uses the parameterless constructor, unlike the 1.0f argument on the fields.
			return new AxisWritable();
		}

		// IsConnected - always connected
		public override bool			IsConnected
		{
			// Reports a constant true, with no check of any device.
			get { return true; }
		}
	}
}
