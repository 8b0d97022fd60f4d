using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

/// <summary>
/// 페이스북 좋아요 API 처리
/// </summary>
public class Day7FacebookAPI : MonoBehaviour 
{
	//페이스북 API URL
	private string API_URL = "https://ads.example/facebook/like";

	//앱에서 웹으로 페이지 이동 URL
	private string API_OPEN_URL = "like21gClickView.ctv";

	//좋아요 참여여부 확인 URL
	private string API_GET_LIKE = "excuteGetLike.ctv";

	//좋아요 보상 지급 URL
	private string API_CONF_LIKE = "excuteConfLike.ctv";

	//개별페이지에서 사용할 API 인증키
	private string apiAuthKey = string.Empty;

	//API 재시도 카운트 체크값
	private int retryTime = 3;

	//API 페이스북 Like 클릭 URL 페이지로 웹뷰가 이동했다 다시 앱으로 돌아오는지 확인하기 위한 Flag
	bool apiOpenUrlFlag = false;

	//좋아요 상태 체크 성공여부를 판단하기 위한 Flag
	bool getLikeEndFlag = false;

	//참여상태 체크를 실패했을 경우 체크하기 위한 Count
	int getRetryCount = 0;

	//보상지급 성공여부를 판단하기 위한 Flag
	bool confLikeEndFlag = false;

	//보상지급 실패 했을 경우 체크하기 위한 Count
	int confRetryCount = 0;
    
	//보상지급을 완료하고 UI에서 완료 처리하기 위한 리워드 등록 콜백 처리
	public System.Action OnReward;


	//싱글톤 처리
	private static Day7FacebookAPI _instance = null;

	/// <summary>
	/// Day7FacebookAPI의 인스턴스
	/// </summary>
	/// <value>The instance.</value>
	public static Day7FacebookAPI Instance 
	{ 
		// The object is found once with FindObjectOfType and then cached. While no Day7FacebookAPI
		// is in the scene, this stays null and the search runs again on every access.
		get 
		{ 
			//처음으로 동작할 경우 - 씬에 있는 Day7FacebookAPI 오브젝트 가져옴
			if(_instance == null) 
			{ 
				//유니티 함수
				//씬에서 해당 타입의 오브젝트를 찾는다.
				_instance = (Day7FacebookAPI) FindObjectOfType(typeof(Day7FacebookAPI)); 
			}
			return _instance; 
		} 
	}

	/// <summary>
	/// 일시정기 콜백
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause)
	{
		//콜백이 왔는지 확인한 후 다음 처리를 위한 설정 값 초기화

		//웹으로 이동할 때 일시 정지 처리
		if(pause)
		{
			//준비되는 동안 버벅이는거 고려한 블록
		}
		else
		{
			// Only OpenDay7FacebookAPI sets this flag, so resuming from anything else starts no
			// check. It is cleared first so that a second resume for the same page cannot start
			// another check.
			if(apiOpenUrlFlag)
				//웹으로 이동한 후에 다시 앱으로 이동했을 경우 false 가 됨
			{
				// 웹 페이지를 연 이후 앱으로 리턴했을 경우
				
				//apiOpenUrlFlag초기화
				//뒤로 가기 버튼으로 인한 오작동 방지
				apiOpenUrlFlag = false;
				
				// The key is cleared after a confirmed reward, and without a key the server check
				// is skipped.
				if(!string.Empty.Equals(apiAuthKey))
					//API 인증키가 할당했다면
				{
					//좋아요 참여 상태를 등악하는 함수 실행
					StartCoroutine(FacebookGetLike());
				}
			}
		}
	}
	
	/// <summary>
	/// Days the7 like.
	/// </summary>
	public void OpenDay7FacebookAPI()
	{
		//표준 API 유틸 클래스
		//GUID : 구분 편하게 해줌
		//API_OPEN_URL : 앱에서 ㄴ웹으로 페이지 이동 URL
		//API 인증키 랜덤한 값 생성
		apiAuthKey = System.Guid.NewGuid().ToString();
		
		//웹으로 이동했음을 표시
		apiOpenUrlFlag = true;
		// These are reset for each session so that an earlier success or a used-up retry count
		// does not block the new checks.
		getLikeEndFlag = confLikeEndFlag = false;
		getRetryCount = confRetryCount = 0;

		//페이지이동 명령은 전형적인 규칙성을 갖는다.
		//URL = ㄹ기본 URL + 페이지 URL + 인증키 + 언어
		Application.OpenURL(
			string.Format("{0}/{1}?authKey={2}&lang={3}",
				API_URL,
				API_OPEN_URL,
				apiAuthKey,
				Singleton<PelraRaPlugin>.Instance.GetLanguageCode()));

		//만들어진 웹 페이지 URL을 확인
		Debug.Log(
			string.Format("{0}/{1}?authKey={2}&lang={3}",
				API_URL,
				API_OPEN_URL,
				apiAuthKey,
				Singleton<PelraRaPlugin>.Instance.GetLanguageCode()));
		
	}

	/// <summary>
	/// 좋아요가 눌려있는지 확인하는 API
	/// </summary>
	/// <returns>The facebook get the like.</returns>
	IEnumerator FacebookGetLike()
	{
		//체크 페이지 URL 인증키
		string url = string.Format(
			string.Format("{0}/{1}?authKey={2}", 
				API_URL,
				API_GET_LIKE,
				apiAuthKey));


		//try catch가 있는데.. 이 맥락은 아래 코드 내부에서 return이 되기 때문에
		//getRetryCount++; 에 도달하지 못한다. (중단점의 개념이다.)
		//이걸 도달하게 하는게 finally 블록이다.
		try
		{
			// yield return is allowed here because the try has no catch. Every yield break, and
			// the normal end, runs the finally block, which decides whether to retry.
			WWW www = new WWW(url);
			yield return www;

			if(www.error != null) 
			{
				//www에 에러가 발견됨
				//try catch 맥락에서 return 시점에 finally 가 발동한다.
				Debug.Log("www error:" + www.error);
				yield break;
			}

			if(www.text == null)
			{
				//www의 text 가 NULL
				Debug.Log("null text");
				yield break;
			}

			
			//불필요한 문자열 모든 문자 이스케이프
			string unescape = System.Text.RegularExpressions.Regex.Unescape(www.text);

			//JSON 결과를 파싱
			BecomeSDK.JSONObject json = new BecomeSDK.JSONObject(unescape, -2, false, false);
			
			//JSON 결과를 파싱조차 실패했을 경우
			if(json == null)
			{
				Debug.Log("Failed Result:" + unescape);
                yield break;
			}
			
			//code 값이 정상일 때
			//성공 시 : 310000
			//참여 값이 없을 때 : 300000
			//apiAuthKey 값이 없을 때 : 300200
			//이벤트 비참여일 때(좋아요 안 누름) : 300202
			string result = json["code"].str;
			
			// Any code other than 310000, including unknown codes, leaves getLikeEndFlag false, so
			// the finally block retries.
			switch(result)
			{
			// The flag must be true before leaving, so the finally block does not retry a
			// successful check.
			case "310000":
				{
					//리워드 지급 처리
					//getLikeEndFlag 값을 true로 바꾸면 다른 함수에서 처리가 다르다
					getLikeEndFlag = true;

					//리워드 완료 되었다고 보상지급 API 요청
					//보상지급 후 좋아요 완료 화면을 보여줌
					StartCoroutine(FacebookConfLike());
					
					break;
				}
				
			case "300000":
				//유저의 좋아요 클릭 상태를 못가져옴
				//게임 시스템 오류
				Debug.LogError("GetLike Fail : Search Fail!");
				break;
				
			case "300200":
				//게임 시스템 오류
				Debug.LogError("GetLike Fail : AuthKey Fail!");
                break;
				
			case "300202":
				//유저가 좋아요 누르지 않음
				Debug.LogError("GetLike Fail : Like Button Click Fail!");
				break;
			}
			
		}
		finally
		{
			//리워드 지급 완료 됨
			if(!getLikeEndFlag)
			{
				//리워드가 완료되지 않음
				if(getRetryCount < retryTime)
				{
					//재시도지만 코루틴이라 재귀 아니다.
					getRetryCount++;
					// Retries start at once, with no delay. With retryTime 3 there are at most
					// four requests: the first one plus three retries.
					StartCoroutine(FacebookGetLike());
				}
				else
				{
					//retryTime 이상 재시도함
					Debug.LogError("over retry");
				}
			}
		}
	}


	/// <summary>
	/// 좋아요에 대한 보상처리 API
	/// </summary>
	/// <returns>The conf like.</returns>
	IEnumerator FacebookConfLike()
	{
		//보상지급 URL
		string url = string.Format(
			string.Format("{0}/{1}?authKey={2}", 
				API_URL,
				API_CONF_LIKE,
				apiAuthKey));
		
		try
		{
			WWW www = new WWW(url);
			yield return www;
			
			if(www.error != null) 
			{
				//www에 에러가 발견됨
				//try catch 맥락에서 return 시점에 finally 가 발동한다.
				Debug.Log("www error:" + www.error);
                yield break;
			}
			
			if(www.text == null)
			{
				Debug.Log("null text");
				yield break;
			}
			
			//불필요한 문자열 모둔 문자 이스케이프 처리
			string unescape = System.Text.RegularExpressions.Regex.Unescape(www.text);
			
			//JSON 결과를 파싱
			BecomeSDK.JSONObject json = new BecomeSDK.JSONObject(unescape, -2, false, false);

			if(json == null)
			{
				//JSON 결과를 파싱조차 실패했을 경우
				Debug.Log("Failed Result:" + unescape);
                yield break;
			}

			//code 값이 정상일 때
			//성공 시 : 310000
			//참여 값이 없을 때 : 300000
			//apiAuthKey 값이 없을 때 : 300200
			//이벤트 비참여일 때(좋아요 안 누름) : 300202
			string result = json["code"].str;
			
			switch(result)
			{
			// confLikeEndFlag is set before OnReward runs, so even if the callback throws, the
			// finally block does not request the reward again.
			case "310000":
				//리워드 지급 처리 완료
				confLikeEndFlag = true;

				//콜백을 등록했는지 확인
				if(OnReward != null)
				{
					//콜백 실행
					OnReward();
				}

				//다음 실행에 영향을 주지 않게 초기화
				apiAuthKey = string.Empty;
				break;
				
			case "300000":
				//DB에 유저 참여 상태가 없음
				Debug.LogError("ConfLike Fail : Search Fail!");
				break;
				
			case "300200":
				Debug.LogError("ConfLike Fail : AuthKey Fail!");
				break;
				
			case "300202":
				//리워드 지급 전에 유저가 좋아요를 누르지 않은 상태에서 API 콜백이 호출됨
				Debug.LogError("ConfLike Fail : Like Button Click Fail!");
				break;
			}

		}
		finally
		{
			//리워드 완료 여부를 확인
			if(!confLikeEndFlag)
			{
				// This uses its own counter, so up to four reward requests can follow one
				// successful check.
				if(confRetryCount < retryTime)
				{
					//코루틴이라 재귀는 아님
					confRetryCount++;
					StartCoroutine(FacebookConfLike());
				}
				else
				{
					//confRetryCount 체크 max 값이  retryTime
					Debug.LogError("over retry");
				}
			}
		}
	}


}
