// Image jobs: the home screen's course pictures come through the image loader from the
// server replacement, and one the server has no file for keeps its placeholder.
using Xunit;

namespace ZALDEFEN.Tests;

public class ImageTests : AppTest
{
	public ImageTests(ServerFixture server) : base(server) { }

	string[] CourseImages()
	{
		Start();
		Run("type edittxtusername user1", "type edittxtpassword pass1", "tap loginbtn", "tap txtDissmiss");
		Assert.Equal("HomePageActivity", Top);
		return Screen.Split('\n').Where(l => l.Contains("ImgCoursesSummaryImage")).ToArray();
	}

	[Fact]
	public void HomeCourseImagesComeFromTheServer()
	{
		var images = CourseImages();
		Assert.Contains("src http://learning-portal.example/content/101/images/thumb-101.jpg", images[0]);
		Assert.Contains("src http://learning-portal.example/content/102/images/thumb-102.jpg", images[1]);
		Assert.Contains("GET http://learning-portal.example/content/101/images/thumb-101.jpg -> 200", Server.State());
	}

	[Fact]
	public void MissingImageKeepsItsPlaceholder()
	{
		var images = CourseImages();
		Assert.Contains("src @drawable/Course_default", images[2]);
		Assert.Contains("image error: http://learning-portal.example/content/103/images/thumb-103.png", Log);
	}
}
