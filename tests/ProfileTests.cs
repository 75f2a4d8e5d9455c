using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 21-26: profile view, basic/introduction/keyword edits, ratings, photos and photo upload.
public class ProfileTests : GameTest
{
	public ProfileTests(ServerFixture f) : base(f) { }

	GameServer.Member Me => Server.Data.Member(1001);

	static UIProfile OpenMyProfile()
	{
		EnterLobby();
		Footer(1);
		Assert.True(Until(() => Application.loadedLevelName == "Profile"));
		var ui = Find<UIProfile>();
		Assert.True(Until(() => ui.m_listProfile.Count > 0));
		return ui;
	}

	static void Footer(int button) => Find<UIFooter>().transform.FindChild("btn_" + button).GetComponent<UIButton>().Press();

	// Another member's profile as a popup, from the friend list.
	static UIProfile OpenFriendProfile(string name)
	{
		EnterLobby();
		Footer(2);
		Assert.True(Until(() => Application.loadedLevelName == "Friend"));
		UIFriendListCell cell = null;
		Assert.True(Until(() => (cell = All<UIFriendListCell>(Find<UIFriend>()).FirstOrDefault(c => c.m_txtName.Text == name)) != null));
		cell.GetComponent<UIListItem>().Press();
		UIProfile ui = null;
		Assert.True(Until(() => (ui = Find<UIProfile>()) != null && ui.m_listProfile.Count > 0));
		return ui;
	}

	static T[] All<T>(Component root) where T : Component => root.gameObject.GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray();

	static string Rows(UIProfile ui) => string.Join("|", All<CellProfileBasic>(ui.m_listProfile).Select(c => c.m_txtTitle_0.Text + "=" + c.m_txtValue.Text));

	static string Intro(UIProfile ui) => All<UIProfileListEtcInfo>(ui.m_listProfile)[0].m_txtContent.Text;

	static UIProfileTitleRow Title(UIProfile ui, int row) => All<UIProfileTitleRow>(ui.m_listProfile)[row];

	// The small common popup once it shows.
	static UICommonPopupSmall Popup()
	{
		UICommonPopupSmall p = null;
		Assert.True(Until(() => (p = Find<UICommonPopupSmall>()) != null));
		return p;
	}


	[Fact]
	public void OwnProfileShowsPhotosRowsAndIntroduction()
	{
		var ui = OpenMyProfile();
		Engine.Run(1);
		Assert.StartsWith("Name=Tester|Gender=Male|Age=Age 3", Rows(ui));
		Assert.EndsWith("|Blood type=A|Height=170-179 cm|Religion=None|Education=University|Job=Office worker"
			+ "|Region=Seoul Jongno-gu|Favorites=Movies, Music|Ideal type=Kind, Funny|Proud of=Smile, Eyes", Rows(ui));
		var cells = All<UIPhotoCell>(ui.m_listPhoto);
		Assert.Equal(3, cells.Length);
		Assert.False(cells[2].m_btnRegist.IsHidden());
		Assert.False(cells[0].m_represent.IsHidden());
		Assert.Equal("Hi, I like hiking and coffee.", Intro(ui));
		Assert.Equal("0 users", All<UIProfileListGradeCell>(ui.m_listProfile)[0].m_txtCount.Text);
		Assert.False(ui.m_btnCertDesc.IsHidden());

		ui.OnCertDesc();
		PopupConfirmDesc desc = null;
		Assert.True(Until(() => (desc = Find<PopupConfirmDesc>()) != null));
		desc.m_btnClose.Press();
		Assert.True(Until(() => Find<PopupConfirmDesc>() == null));

		ui.OnBack();
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		NoErrors();
	}

	[Fact]
	public void TwelvePhotosLeaveNoAddCell()
	{
		lock (Server.Data) Me.Photos = Enumerable.Range(1, 12).Select(i => $"tester_{i}.png").ToList();
		var ui = OpenMyProfile();
		var cells = All<UIPhotoCell>(ui.m_listPhoto);
		Assert.Equal(12, cells.Length);
		Assert.All(cells, c => Assert.True(c.m_btnRegist.IsHidden()));
	}

	[Fact]
	public void FriendProfilePopupShowsTheirsAndCloses()
	{
		var ui = OpenFriendProfile("Jiyeon");
		Engine.Run(1);
		Assert.StartsWith("Name=Jiyeon|Gender=Female|", Rows(ui));
		Assert.Equal("Let's be friends!", Intro(ui));
		Assert.Single(All<UIPhotoCell>(ui.m_listPhoto));
		Assert.True(ui.m_btnCertDesc.IsHidden());
		Assert.False(Title(ui, 0).m_btnGradeGive.IsHidden());
		Assert.True(Title(ui, 1).m_btnEdit.IsHidden());

		ui.OnBack();
		Assert.True(Until(() => Find<UIProfile>() == null));
		Assert.Equal("Friend", Application.loadedLevelName);
		NoErrors();
	}

	static void Pick(string desc)
	{
		UIScrollSelector sel = null;
		Assert.True(Until(() => (sel = Find<UIScrollSelector>()) != null && All<UIScrollSelectorCell>(sel.m_list).Any(c => c.m_txt.Text == desc)));
		Engine.Run(0.5f);
		All<UIScrollSelectorCell>(sel.m_list).First(c => c.m_txt.Text == desc).m_item.Press();
		sel.OnOK();
		Assert.True(Until(() => Find<UIScrollSelector>() == null));
	}

	static PopupEditProfileBasic OpenEditBasic(UIProfile ui)
	{
		Title(ui, 1).m_btnEdit.Press();
		PopupEditProfileBasic edit = null;
		Assert.True(Until(() => (edit = Find<PopupEditProfileBasic>()) != null));
		return edit;
	}

	[Fact]
	public void EditBasicProfilePicksFieldsAndSaves()
	{
		var ui = OpenMyProfile();
		var edit = OpenEditBasic(ui);
		edit.OnEditBloodType(); Pick("AB");
		edit.OnEditHeight(); Pick("180-189 cm");
		edit.OnEditAddr1(); Pick("Busan");
		edit.OnEditAddr2(); Pick("Suyeong-gu");
		edit.OnEditFavorite2(); Pick("Travel");
		Assert.Equal("AB", edit.m_txtBlood.Text);
		Assert.Equal("Suyeong-gu", edit.m_txtAddr2.Text);

		edit.OnUpdateProfile();
		Assert.True(Until(() => Find<PopupEditProfileBasic>() == null));
		Assert.Equal(new[] { "4", "1", "2", "3", "5", "1", "3" }, Me.Basic.Take(7));
		Assert.Equal((2, 2), (Me.Addr1, Me.Addr2));
		Assert.Contains("|Blood type=AB|Height=180-189 cm|", Rows(ui));
		Assert.Contains("|Region=Busan Suyeong-gu|Favorites=Movies, Travel|", Rows(ui));
		NoErrors();
	}

	[Fact]
	public void EditBasicProfileKeepsValueOnRepeatOrCancelAndRefusesUnsetField()
	{
		var ui = OpenMyProfile();
		var edit = OpenEditBasic(ui);
		edit.OnEditIdeal2(); Pick("Kind");
		var popup = Popup();
		Assert.Equal("You already chose this one. Please choose another.", popup.m_txt1.Text);
		Assert.Equal("Funny", edit.m_txtIdeal2.Text);
		popup.m_btnOK.Press();
		Assert.True(Until(() => Find<UICommonPopupSmall>() == null));

		edit.OnEditAttainment();
		UIScrollSelector sel = null;
		Assert.True(Until(() => (sel = Find<UIScrollSelector>()) != null && sel.m_list.Count == 4));
		Engine.Run(0.5f);
		sel.GetComponent<UIButton>().Press();
		Assert.True(Until(() => Find<UIScrollSelector>() == null));
		Assert.Equal("University", edit.m_txtAttainment.Text);
		Assert.Equal(3, GlobalMgr.instance.m_showProfile.m_basicCode[3, 0]);

		edit.OnEditAddr1(); Pick("Incheon");
		Assert.Equal("", edit.m_txtAddr2.Text);
		edit.OnUpdateProfile();
		Assert.Equal("Please fill in every item.", Popup().m_txt1.Text);
		Engine.Run(1);
		Assert.DoesNotContain("MemberBasicProfileUpdate", Server.Data.Requests);
		Assert.Equal(1, Me.Addr1);
		NoErrors();
	}

	[Fact]
	public void EditIntroductionSavesTypedTextAndRefusesEmpty()
	{
		var ui = OpenMyProfile();
		Title(ui, 2).m_btnEdit.Press();
		PopupEditProfileEtc etc = null;
		Assert.True(Until(() => (etc = Find<PopupEditProfileEtc>()) != null));
		Engine.Run(1);
		Engine.TypeInto(0, "");
		Engine.Run(0.2f);
		etc.m_btnUpdate.Press();
		var popup = Popup();
		Assert.Equal("Please fill in every item.", popup.m_txt1.Text);
		popup.m_btnOK.Press();
		Engine.Run(0.5f);

		Engine.TypeInto(0, "Board games on Fridays.");
		Engine.Run(0.2f);
		etc.m_btnUpdate.Press();
		Assert.True(Until(() => Find<PopupEditProfileEtc>() == null));
		Assert.Equal("Board games on Fridays.", Me.Intro);
		Assert.Equal("Board games on Fridays.", Intro(ui));
		NoErrors();
	}

	[Fact]
	public void KeywordEditorTakesTwoToFourAnswersWithinTwentyCharacters()
	{
		var ui = OpenMyProfile();
		ui.OnEditKeyword(2);
		var kw = Find<UIEditKeyword>();
		Assert.NotNull(kw);
		kw.OnEditComplete();
		Assert.Equal("Please enter both keywords.", Popup().m_txt1.Text);
		Popup().m_btnOK.Press();

		string[] typed = { "hiking", "a very long answer typed here" };
		for (int i = 0; i < 2; i++)
		{
			new System.Action[] { kw.OnEdit_0, kw.OnEdit_1, kw.OnEdit_2, kw.OnEdit_3 }[i]();
			Engine.TypeOnKeyboard(typed[i]);
			Engine.Run(0.3f);
		}
		Assert.Contains(Engine.Log, l => l.Contains("20-character limit exceeded."));
		Assert.Equal("a very long answer t", kw.m_text[1].Text);

		kw.OnEditComplete();
		Assert.True(Until(() => Server.Data.Requests.Contains("MemberProfileKeywordUpdate")));
		Engine.Run(1);
		Assert.Equal(new[] { "hiking", "a very long answer t", "", "" }, Me.Keywords[2]);   // blank 3rd and 4th answers
		Assert.Null(GameObject.Find("POPUP_LOADING"));
		Engine.PressKey(KeyCode.Escape);   // the saved editor has left the back-key stack
		Assert.True(Until(() => Application.loadedLevelName == "Lobby", 5));
		NoErrors();
	}

	[Fact]
	public void RatingListAddsFriendAndSendsToVipShopWhenSlotsAreFull()
	{
		lock (Server.Data) { Me.Grades[1005] = 8; Me.Grades[1003] = 6; }
		var ui = OpenMyProfile();
		Assert.Equal("2 users", All<UIProfileListGradeCell>(ui.m_listProfile)[0].m_txtCount.Text);
		Title(ui, 0).m_btnGradeView.Press();
		PopupGradeList list = null;
		Assert.True(Until(() => (list = Find<PopupGradeList>()) != null && All<UIFriendListCell>(list.m_list).Length == 2));
		Engine.Run(1);
		var cells = All<UIFriendListCell>(list.m_list);

		cells.First(c => c.m_txtName.Text == "Junho").m_btnAddFriend.Press();
		Assert.True(Until(() => Find<PopupInviteFriendfinished>() != null));
		Assert.Contains(Server.Data.Links, l => l.From == 1001 && l.To == 1005 && l.State == "I");

		lock (Server.Data) Me.Items[4] = 0;
		Find<PopupInviteFriendfinished>().OnClose();
		Engine.Run(1);
		cells.First(c => c.m_txtName.Text == "Minji").m_btnAddFriend.Press();
		var popup = Popup();
		Assert.Equal("You have used all of today's invites. Go to the VIP shop?", popup.m_txt1.Text);
		popup.m_btnYes.Press();
		Assert.True(Until(() => Find<PopupShop>() != null));
		NoErrors();
	}

	[Fact]
	public void GiveGradeToAnotherMemberRefreshesTheirProfile()
	{
		var ui = OpenFriendProfile("Jiyeon");
		Title(ui, 0).m_btnGradeGive.Press();
		PopupProfileGiveGrade give = null;
		Assert.True(Until(() => (give = Find<PopupProfileGiveGrade>()) != null));
		Engine.Run(1);
		give.m_inputSlider.Value = 0.04f;
		Assert.Equal(0.1f, give.m_inputSlider.Value);
		give.m_inputSlider.Value = 0.8f;
		give.OnGiveGrade();
		Assert.Equal("Your rating has been sent.", Popup().m_txt1.Text);
		Assert.Equal(8, Server.Data.Member(1002).Grades[1001]);
		Assert.True(Until(() => Server.Data.Requests.Count(r => r == "GetMemberProfile") == 2 && GlobalMgr.instance.m_showProfile.m_grade.m_participatedNum == 1));
		Assert.Equal(8f, GlobalMgr.instance.m_showProfile.m_grade.m_grade);
		NoErrors();
	}

	static PopupPhoto OpenPhoto(UIProfile ui, int cell)
	{
		All<UIPhotoCell>(ui.m_listPhoto)[cell].GetComponent<UIListItem>().Press();
		PopupPhoto photo = null;
		Assert.True(Until(() => (photo = Find<PopupPhoto>()) != null));
		Engine.Run(0.5f);
		return photo;
	}

	[Fact]
	public void PhotoPopupMakesRepresentativeAndDeletes()
	{
		var ui = OpenMyProfile();
		var photo = OpenPhoto(ui, 1);
		Assert.Contains(Engine.Log, l => l.EndsWith("/photo/high/tester_2.png"));
		Assert.True(photo.m_btnRepresent.gameObject.activeSelf);
		photo.m_btnRepresent.Press();
		var popup = Popup();
		Assert.Equal("Make this your main photo?", popup.m_txt1.Text);
		popup.m_btnYes.Press();
		Assert.True(Until(() => Find<PopupPhoto>() == null && GlobalMgr.instance.m_myInfo.m_photo == "tester_2.png"));
		Assert.Equal("tester_2.png", Me.RepPhoto);

		photo = OpenPhoto(ui, 0);
		Assert.True(photo.m_btnDel.gameObject.activeSelf);
		photo.m_btnDel.Press();
		popup = Popup();
		Assert.Equal("Delete this photo?", popup.m_txt1.Text);
		popup.m_btnYes.Press();
		Assert.True(Until(() => Find<PopupPhoto>() == null && All<UIPhotoCell>(ui.m_listPhoto).Length == 2));
		Assert.Equal(new[] { "tester_2.png" }, Me.Photos);
		NoErrors();
	}

	// The album stand-in offers the pictures of TINGGAME_ALBUM; the add cell opens the selector, the album, then the editor.
	UIPhotoEditor PickFromAlbum(UIProfile ui)
	{
		string album = Path.Combine(Path.GetTempPath(), "wedate-album-test");
		Directory.CreateDirectory(album);
		File.WriteAllBytes(Path.Combine(album, "pic.png"), new Texture2D(600, 800).EncodeToPNG());
		System.Environment.SetEnvironmentVariable("TINGGAME_ALBUM", album);
		All<UIPhotoCell>(ui.m_listPhoto).Last().OnUploadPhoto();
		Find<PopupPhotoSelector>().OnAlbum();
		Assert.True(Until(() => Application.loadedLevelName == "UploadPicture"));
		var editor = Find<UploadPictureMgr>().m_editor;
		Assert.True(Until(() => editor.m_goUI.activeSelf && editor.m_photo.m_sprite.renderer.material.mainTexture != null));
		return editor;
	}

	[Fact]
	public void UploadPhotoFromAlbumAddsItToTheList()
	{
		var ui = OpenMyProfile();
		try
		{
			var editor = PickFromAlbum(ui);
			editor.m_btnRotateRight.Press();
			Assert.Equal(-0.7071f, editor.m_photo.transform.localRotation.z, 3);
			editor.m_photo.m_zoomSlider.Value = 0.5f;
			Assert.Equal(2.033f, editor.m_photo.transform.localScale.x, 3);
			editor.m_btnInit.Press();
			Assert.Equal(0f, editor.m_photo.transform.localRotation.z, 3);
			editor.m_btnUpload.Press();
			Assert.True(Until(() => Application.loadedLevelName == "Profile"));
		}
		finally { System.Environment.SetEnvironmentVariable("TINGGAME_ALBUM", null); }
		ui = Find<UIProfile>();
		Assert.True(Until(() => All<UIPhotoCell>(ui.m_listPhoto).Length == 4));
		Assert.Equal(3, Me.Photos.Count);
		byte[] png = Server.Data.Photos[Me.Photos[2]];
		Assert.Equal(new byte[] { 0, 0, 1, 224, 0, 0, 2, 128 }, png[16..24]);
		NoErrors();
	}

	[Fact]
	public void UploadEditorEscapeAsksBeforeLeavingAndCancelReturns()
	{
		var ui = OpenMyProfile();
		try
		{
			var editor = PickFromAlbum(ui);
			Engine.PressKey(KeyCode.Escape);
			var popup = Popup();
			Assert.Equal("Apakah kamu ingin keluar ?", popup.m_txt1.Text);
			popup.m_btnNo.Press();
			Engine.Run(1);
			Assert.Equal("UploadPicture", Application.loadedLevelName);
			editor.m_btnCancel.Press();
			Assert.True(Until(() => Application.loadedLevelName == "Profile"));
		}
		finally { System.Environment.SetEnvironmentVariable("TINGGAME_ALBUM", null); }
		Assert.DoesNotContain("img_process.php", Server.Data.Requests);
		Assert.Equal(2, Me.Photos.Count);
		NoErrors();
	}
}
