/*
 * Gates a command tile that shows a layout. The required layoutguid parameter is read once in the
 * constructor and matched exactly against a fixed set of GUID strings. Each known GUID is tied to
 * a license, access or permission check on the session. A failed check marks the tile invalid and
 * returns, while a GUID not in the set passes with no check.
 */
using Meldanix.Core;
using Meldanix.Common;

namespace Meldanix.Core.Canvas.Tiles
{
	public class ShowLayoutCommandTile : CommandTile
	{
		private readonly string _uid;

		public ShowLayoutCommandTile(ITile data) : base(data)
		{
			// Read in the constructor, so a missing or empty layoutguid throws
			// TileMissingRequiredParameterException when the tile is built, before Initialize
			// runs.
			_uid = GetRequiredValue<string>("layoutguid");
		}

		protected override string ClassName
		{
			get { return "Meldanix.Canvas.Tiles.ShowLayoutCommandTile"; }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);
			// A switch on a string is an exact, case-sensitive match including the braces, so a
			// GUID written in another case or without braces falls to default and the tile stays
			// valid.
			switch (_uid)
			{
				case "{3AB01A23-028D-4DFE-98CD-183E77B3F66A}":
					if (!TilePermissionUtility.HasImagingLicense(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				// Unlike the other cases, a failure here uses the workflow queue reason text
				// rather than the layout permission one.
				case "{1E281493-7544-4BBD-867D-7C66CF87CVB5}":
					if (!WorkflowTileUtility.HasAccess(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_WF_QUEUE");
						return;
					}
					break;
				case "{47AFAA67-3486-4d4b-B3CC-1B5CF15D3FB2}":
					if (!TilePermissionUtility.HasDktAdminPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{7622A0BB-9285-448a-84A0-67AF0477FDBB}":
					if (!DKTTileUtility.HasApprovalViewerAccess(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{F0809A75-EDAD-438D-9063-CA9BE26A87DC}":
					if (!TilePermissionUtility.HasSignatureAdminPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{C7C0A382-A5D0-429B-AB45-7872AFFDD4B6}":
					if (!TilePermissionUtility.HasRecordsManagementAdminPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{7CF27FF3-CD3D-400A-AC0D-67EAD6658162}":
					if (!TilePermissionUtility.HasUnityFormsDesignerPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{27EC434E-5156-461c-895E-3BE195258957}":
					if (!TilePermissionUtility.HasUploadPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{A579FA41-826E-4f71-942F-C4EA8F61942B}":
					if (!TilePermissionUtility.HasRetrievalPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{EE4DFFE9-EF22-41EC-8760-89E751AF05A5}":
					if (!TilePermissionUtility.HasPolicyConfigurationPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				case "{A02C36DB-0F20-4B64-95FB-2661372B2A35}":
					if (!TilePermissionUtility.HasPlanReviewPermission(session))
					{
						MarkInvalid("STR_UC_TILE_INVALID_LAYOUTPERMISSION");
						return;
					}
					break;
				// Layouts not listed above need no check.
				default:
					break;
			}
		}
	}
}
